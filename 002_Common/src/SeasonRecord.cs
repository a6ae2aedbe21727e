/*
 * Season record page with five tabs, shown for either the current or the previous season.
 * SetActive(value, type) points CurrentRecord at the matching record before showing the page;
 * OnEnable then reopens the tab last viewed for that type, or tab 0 when first opened online.
 * SwitchPage swaps the visible page and tab highlight, binds that tab's HasNoRecord to
 * NoRecordPage, and restarts UpdateTask, a loop that fetches the tab's data when its
 * NextUpdateTime is zero and otherwise waits that long. OnDisable stops the loop and drops the
 * listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine ;
using Common.Data ;
using static Common.Data.SeasonData ;

public class SeasonRecord : BasePage
{
	public enum Type
	{
		Season = 1,
		Prev = 2,
	}

	[HeavyDutyInspector.Comment("啟用狀態按鈕: 戰績, 日程, 季後賽, 記錄, 獎勵", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] TabButtons ;
	[HeavyDutyInspector.Comment("頁面: 戰績, 日程, 季後賽, 記錄, 獎勵", HeavyDutyInspector.CommentType.Info)]
	public BasePage[] Pages ;
	[HeavyDutyInspector.Comment("尚未記錄頁面", HeavyDutyInspector.CommentType.Info)]
	public GameObject NoRecordPage ;

	public Type SeasonRecordType { get { return this._type ; } }
	private Type _type ;

	/// <summary>
	/// Static and keyed by type, so the last tab per type survives disabling and other instances;
	/// -1 means no tab is shown.
	/// </summary>
	private static Dictionary<Type, int> _pageIndex = new Dictionary<Type, int>() ;

	public void SetActive(bool value, Type type)
	{
		if( value )
		{
			// When hiding, the type and CurrentRecord are left as they were.
			_type = type ;

			switch( type )
			{
			case Type.Season:
				Datas.SeasonData.CurrentRecord = Datas.SeasonData.SeasonRecord ;
				break ;
			case Type.Prev:
				Datas.SeasonData.CurrentRecord = Datas.SeasonData.PrevRecord ;
				break ;
			}
		}
		this.SetActive(value) ;
	}
	
	void OnEnable()
	{
		// Until SetActive(true, type) has set a type, _type holds 0, which matches no case, so
		// enabling does nothing.
		switch( _type )
		{
		case Type.Season:
		case Type.Prev:
			break ;
		default:
			return ;
		}
		
		// Pages and TabButtons are parallel arrays indexed by tab number.
		for( int i = 0 ; i < Pages.Length ; i++ )
		{
			Pages[i].SetActive(false) ;
			TabButtons[i].SetActive(false) ;
		}
		if( _pageIndex.ContainsKey(_type) )
		{
			var page = _pageIndex[_type] ;
			// Resetting to -1 first keeps SwitchPage's same-page check from skipping the saved
			// tab.
			_pageIndex[_type] = -1 ;
			this.SwitchPage(page) ;
		}
		else
		{
			// On a first open while offline, every tab stays hidden with the index at -1.
			_pageIndex[_type] = -1 ;
			// 及時更新
			if( Engine.Net.NetManager.IsConnectToServer() )
			{
				this.SwitchPage(0) ;
			}
		}
	}

	void OnDisable()
	{
		if( _updateTask != null )
		{
			_updateTask.Stop() ;
			_updateTask = null ;
		}

		if( this._pageData != null )
		{
			this._pageData.HasNoRecord.RemoveAllListeners(this) ;
		}
	}

	#region Page切換
	public void GoRankPage()
	{
		this.SwitchPage(0) ;
	}

	public void GoSchedulePage()
	{
		this.SwitchPage(1) ;
	}

	public void GoPlayoffPage()
	{
		this.SwitchPage(2) ;
	}

	public void GoRecordPage()
	{
		this.SwitchPage(3) ;
	}

	public void GoRewardPage()
	{
		this.SwitchPage(4) ;
	}

	private RecordData.TypeData _pageData ;
	private IAdvancedRoutine _updateTask ;
	
	private void SwitchPage(int newPage)
	{
		// Choosing the tab already open does nothing, so the update loop is not restarted.
		if( _pageIndex[_type] == newPage ) { return ; }

		if( _pageIndex[_type] >= 0 )
		{
			var oldPage = _pageIndex[_type] ;
			Pages[oldPage].SetActive(false) ;
			TabButtons[oldPage].SetActive(false) ;
		}

		// The old tab's listener is removed before _pageData is replaced.
		if( this._pageData != null )
		{
			this._pageData.HasNoRecord.RemoveAllListeners(this) ;
		}

		_pageIndex[_type] = newPage ;

		Pages[newPage].SetActive(true) ;
		TabButtons[newPage].SetActive(true) ;

		switch( newPage )
		{
		case 0: this._pageData = Datas.SeasonData.CurrentRecord.Type1 ; break ;
		case 1: this._pageData = Datas.SeasonData.CurrentRecord.Type2 ; break ;
		case 2: this._pageData = Datas.SeasonData.CurrentRecord.Type3 ; break ;
		case 3: this._pageData = Datas.SeasonData.CurrentRecord.Type4 ; break ;
		case 4: this._pageData = Datas.SeasonData.CurrentRecord.Type5 ; break ;
		}

		this._pageData.HasNoRecord.AddListener(this, v=>{
			this.NoRecordPage.SetActive(v) ;
		}) ;

		if( _updateTask != null )
		{
			_updateTask.Stop() ;
		}
		// The loop is wrapped in AdvancedRoutine so it can be stopped; the previous loop is
		// stopped first so only one runs at a time.
		_updateTask = new AdvancedRoutine(this.UpdateTask(newPage)) ;
		this.StartCoroutine((IEnumerator)_updateTask) ;
	}
	#endregion

	#region 即時更新

	private IEnumerator UpdateTask(int page)
	{
		while( true )
		{
			// A NextUpdateTime of zero triggers a fetch; any other value is waited out before
			// checking again.
			if( this._pageData.NextUpdateTime == 0f )
			{
				if( Datas.SeasonData.CurrentRecord.NeedRequestTeamData == false )
				{
					var seasonId = Datas.SeasonData.CurrentRecord.Id ;
					var teamId = Datas.SeasonData.CurrentRecord.Me.Id ;

					// Only the record tab (index 3) also fetches the player's own team through
					// RID74, when team data is not requested by RID72 and not yet cached; a failed
					// status just leaves the cache empty.
					if( page == 3 && Datas.SeasonData.TeamCache.ContainsTeam(seasonId, teamId) == false )
					{
						var req74 = new RID74Request(seasonId, teamId) ;
						yield return Engine.Net.NetManager.Send(req74) ;

						if( req74.Result == null ) { DebugEx.LogError("rid74 is NULL") ; yield break ; }

						var status = req74.Status ;
						switch( status )
						{
						case Engine.Net.ResultCode.Success:
							Datas.SeasonData.TeamCache.AddTeam(seasonId, teamId, req74.Result) ;
							break ;
						default:
							break ;
						}
					}
				}

				// Server pages are 1-based, so tab 0 sends 1; the type goes as its number, Season
				// 1 or Prev 2.
				var req = new RID72Request((int)_type, page+1, Datas.SeasonData.CurrentRecord.NeedRequestTeamData) ;
				yield return Engine.Net.NetManager.Send(req) ;

				// Any failure ends the loop until the tab is switched or the page is enabled
				// again.
				if( req.Result == null ) { DebugEx.LogError("rid72 is NULL") ; yield break ; }

				if( req.Status != Engine.Net.ResultCode.Success )
				{
					DebugEx.LogError("RID72發生錯誤未處理") ;
					yield break ;
				}

				Datas.SeasonData.CurrentRecord.SetData(page+1, req.Result) ;
			}

			yield return CoroutineEx.WaitForFixedSeconds(this._pageData.NextUpdateTime) ;
		}
	}

	#endregion
}
