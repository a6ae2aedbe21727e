/*
 * Shows one page of a season ranking list and the player's own row, driven by the shared
 * CurrentRanklist value. On enable it blanks the rows and subscribes; each non-null ranklist
 * pushed becomes _currentRanking and is shown at its stored page. SwitchPage draws cached pages
 * directly and otherwise starts RequestPageData, which fills the ranklist from the server reply
 * and redraws through RefreshUI. Awake has to run before any RefreshUI, because it creates the
 * page selector that RefreshUI writes to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeasonRankingLeftPanel : MonoBehaviour
{
	[HeavyDutyInspector.Comment("自己排行資訊", HeavyDutyInspector.CommentType.Info)]
	public SeasonRankingRow MeRankingRow ;
	[HeavyDutyInspector.Comment("排行資訊", HeavyDutyInspector.CommentType.Info)]
	public SeasonRankingRow[] RankingRows ;
	[HeavyDutyInspector.Comment("切頁控制器位置", HeavyDutyInspector.CommentType.Info)]
	public GameObject PageSelectorPoint ;

	private CommonPageSelector PageSelector;

	void Awake()
	{
		GameObject commonPageSelectorPrefab = Resources.Load<GameObject>("Prefab/UI/CommonPageSelector") ;
		// The selector prefab is instantiated under PageSelectorPoint, and this is the only place
		// PageSelector is assigned.
		this.PageSelector = this.PageSelectorPoint.ExAddChild(commonPageSelectorPrefab).GetComponent<CommonPageSelector>() ;
	}

	private Common.Data.SeasonData.RanklistData _currentRanking ;

	void OnEnable()
	{
		this.ClearRowsData() ;
		// The listener is keyed by this so OnDisable can remove it; a null ranklist is ignored and
		// the cleared rows stay as they are.
		Common.Data.Datas.SeasonData.CurrentRanklist.AddListener(this, (Common.Data.SeasonData.RanklistData ranklist)=>{
			if( ranklist != null )
			{
				_currentRanking = ranklist ;
				this.SwitchPage(ranklist.CurrentPage) ;
			}
		}) ;
	}

	public void SwitchPage(int page)
	{
		// While offline nothing happens, not even for pages already cached.
		if(!Engine.Net.NetManager.IsConnectToServer())
		{
			return ;
		}

		var ranking = _currentRanking ;
		// A NextUpdateTime of zero sends a request with needAll set to true, whatever pages are
		// cached.
		if( ranking.NextUpdateTime == 0f )
		{
			this.StartCoroutine(this.RequestPageData(ranking, page, true)) ;
		}
		else
		{
			// Pages are 1-based: page 3 needs Pages.Length of at least 3 and reads Pages[2]; a
			// missing or unloaded page is requested on its own.
			if( page <= ranking.Pages.Length &&
				ranking.Pages[page-1] != null )
			{
				ranking.CurrentPage = page ;
				this.RefreshUI(ranking) ;
			}
			else
			{
				this.StartCoroutine(this.RequestPageData(ranking, page, false)) ;
			}
		}
	}

	/// <summary>
	/// The first parameter must be a boxed int, or the cast throws.
	/// </summary>
	private void OnSendPageChangedMessage(object[] param)
	{
		var page = (int)param[0] ;
		this.SwitchPage(page) ;
	}

	IEnumerator RequestPageData(Common.Data.SeasonData.RanklistData data, int page, bool needAll)
	{
		// The first request flag is true only when data is the today ranklist.
		var req = new RID76Request(data == Common.Data.Datas.SeasonData.TodayRanklist, page, needAll) ;
		yield return Engine.Net.NetManager.Send(req) ;

		if( req.Result == null ) { DebugEx.LogError("rid76 is NULL") ; yield break ; }
		if( req.Status != Engine.Net.ResultCode.Success )
		{
			DebugEx.LogError("RID76發生錯誤未處理") ;
			yield break ;
		}

		data.SetData(req.Result) ;
		this.RefreshUI(data) ;
	}

	void ClearRowsData()
	{
		this.MeRankingRow.SetData(0, Common.Data.Datas.UserData.NickName, 0) ;
		foreach( var row in this.RankingRows )
		{
			row.ClearData() ;
		}
	}

	void RefreshUI(Common.Data.SeasonData.RanklistData data)
	{
		// A reply for a ranklist that is no longer current is kept by SetData but not drawn.
		if( data != this._currentRanking ) { return ; }

		this.ClearRowsData() ;

		this.PageSelector.CurrentPage = data.CurrentPage ;
		this.PageSelector.TotalPage = data.Pages.Length ;
		var me = data.Me ;
		this.MeRankingRow.SetData(me.Rank, me.Name, me.Score) ;
		var page = data.Pages[data.CurrentPage-1] ;
		if( page != null )
		{
			// RankingRows needs at least as many entries as the page has rows; rows past the
			// page's end stay blank from ClearRowsData.
			for( int i = 0, imax = page.Rows.Length ; i < imax ; i++ )
			{
				var row = page.Rows[i] ;
				this.RankingRows[i].SetData(row.Rank, row.Name, row.Score) ;
			}
		}
	}

	void OnDisable()
	{
		Common.Data.Datas.SeasonData.CurrentRanklist.RemoveAllListeners(this) ;
	}
}
