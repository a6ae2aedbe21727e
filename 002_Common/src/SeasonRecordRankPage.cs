/*
 * Standings tab: a listener on Type1.Record sets Content.ChildCount to the list length, or 0 for
 * null, and SetRankItemData fills each row.
 */
using UnityEngine ;
using Common.Data ;
using static Common.Data.SeasonData ;

public class SeasonRecordRankPage : BasePage
{
	[HeavyDutyInspector.Comment("排行內容", HeavyDutyInspector.CommentType.Info)]
	public InfiniteLayoutGroup Content ;
	
	public void SetRankItemData(int index, GameObject row)
	{
		var data = Datas.SeasonData.CurrentRecord.Type1.Record.Value[index] ;
		// Win difference is the leader's wins minus this team's: 10 and 7 gives 3; the leader
		// itself gets -1.
		var winDiff = index == 0 ? -1 : Datas.SeasonData.CurrentRecord.Type1.Record.Value[0].WinCount - data.WinCount ;
		row.GetComponent<SeasonRecordRankItem>().SetData(data, index+1, winDiff) ;
	}

	void OnEnable()
	{
		Datas.SeasonData.CurrentRecord.Type1.Record.AddListener(this, (RecordData.TeamInfo[] v)=>{
			if( v != null )
			{
				Content.ChildCount = v.Length ;
			}
			else
			{
				Content.ChildCount = 0 ;
			}
		} ) ;
	}

	void OnDisable()
	{
		Datas.SeasonData.CurrentRecord.Type1.Record.RemoveAllListeners(this) ;
	}
}
