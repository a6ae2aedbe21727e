/*
 * Playoff tab of the season record: while enabled it binds the current record's Type3 values, Me
 * to the praise text and Record to the bracket sets.
 */
using UnityEngine ;
using Common.Data ;
using static Common.Data.SeasonData ;

public class SeasonRecordPlayoffPage : BasePage
{
	[HeavyDutyInspector.Comment("進四強讚美詞", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxPraise ;
	[HeavyDutyInspector.Comment("比賽分組", HeavyDutyInspector.CommentType.Info)]
	public SeasonPlayoffSet[] Sets ;
	
	void OnEnable()
	{
		if( Datas.SeasonData.CurrentRecord == null ) { return ; }

		Datas.SeasonData.CurrentRecord.Type3.Me.AddListener(this, (RecordData.TeamInfo v)=>{
			this.TxPraise.gameObject.SetActive(false) ;
			// The praise text is hidden unless the playoff rank is 1 to 4; a null team also hides
			// it.
			if( v != null && v.PlayoffRank > 0 && v.PlayoffRank <= 4 )
			{
				this.TxPraise.gameObject.SetActive(true) ;
				switch( v.PlayoffRank )
				{
				case 1: this.TxPraise.text = "恭喜獲得冠軍" ; break ;
				case 2: this.TxPraise.text = "恭喜進入總決賽" ; break ;
				case 4: this.TxPraise.text = "恭喜進入前4強" ; break ;
				}
			}
		} ) ;

		Datas.SeasonData.CurrentRecord.Type3.Record.AddListener(this, (RecordData.TeamInfo[] v)=>{
			var dataIndex = 0 ;
			// Record slot i drives Sets[i], and a null slot hides its set, so Sets needs at least
			// as many entries as the array.
			for( int i = 0, imax = v.Length ; i < imax ; i++ )
			{
				var data = v[i] ;
				if( data != null )
				{
					this.Sets[i].SetData(
						Datas.SeasonData.CurrentRecord.Id,
						data.Team.Id,
						data.Team.Captain,
						data.Team.Name,
						data.WinCount,
						data.IsWin,
						data.HasResult) ;
				}
				else
				{
					this.Sets[i].Hide() ;
				}

				dataIndex = i + 1 ;
			}
			// Sets past the record count are hidden: 6 records with 8 sets hides sets 6 and 7.
			for( int i = Sets.Length ; dataIndex < i ; dataIndex++ )
			{
				this.Sets[dataIndex].Hide() ;
			}
		} ) ;
	}

	void OnDisable()
	{
		if( Datas.SeasonData.CurrentRecord != null )
		{
			Datas.SeasonData.CurrentRecord.Type3.Me.RemoveAllListeners(this) ;
			Datas.SeasonData.CurrentRecord.Type3.Record.RemoveAllListeners(this) ;
		}
	}
}
