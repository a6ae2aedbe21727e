/*
 * Runs the right side of the season ranking: the reward tier list, the header and claim button for
 * the today or yesterday list, and claiming yesterday's reward. OnEnable counts the reward
 * settings so the InfiniteLayoutGroup makes that many rows, and SetRowData fills a row from its
 * index. Listeners on HasReward and CurrentRanklist keep the button and texts in step until
 * OnDisable removes them. GetReward starts RequestReward, which on success adds the items and
 * clears HasReward, so the HasReward listener then disables the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility ;
using Common.Data ;
using static Common.Data.SeasonData ;

public class SeasonRankingRightPanel : MonoBehaviour
{
	[HeavyDutyInspector.Comment("上方title", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxTitle ;
	[HeavyDutyInspector.Comment("今日領獎提示", HeavyDutyInspector.CommentType.Info)]
	public GameObject TxDesc ;
	[HeavyDutyInspector.Comment("昨日領取按鈕", HeavyDutyInspector.CommentType.Info)]
	public GrayButtonWithChildren BtnGet ;
	[HeavyDutyInspector.Comment("放置獎勵項目", HeavyDutyInspector.CommentType.Info)]
	public InfiniteLayoutGroup Content ;
	[HeavyDutyInspector.Comment("獎勵圖標", HeavyDutyInspector.CommentType.Info)]
	public Sprite[] AwardIcons ;
	[HeavyDutyInspector.Comment("圖標顏色", HeavyDutyInspector.CommentType.Info)]
	public Color[] AwardColors ;
	
	public void SetRowData(int index, GameObject go)
	{
		// Reward keys start at 401: row 0 reads 401, row 5 reads 406.
		var setData = Common.Settings.SBSettings.SeasonReward[401 + index] ;

		// Rows 0 to 2 each have their own icon and colour, and every later row shares slot 3, so
		// both arrays need at least four entries.
		var awardIndex = index < 3 ? index : 3 ;

		go.GetComponent<SeasonRankingAwardRow>().SetData(
			this.AwardIcons[awardIndex],
			this.AwardColors[awardIndex],
			setData.Name,
			SBResource.GetResoureItemsFromPackage(setData.PackageId)
			);
	}

	void OnEnable()
	{
		// 處理獎勵邏輯
		if( Engine.Settings.SettingsManager.IsLoaded )
		{
			// If settings are not loaded yet, ChildCount is left unchanged.
			int count = 0 ;

			// Counts consecutive reward keys from 401, stopping at the first missing one and at 20
			// at most: keys 401 to 408 present gives 8 rows.
			for( int dataRow = 0 ; dataRow < 20 ; dataRow++ )
			{
				var setData = Common.Settings.SBSettings.SeasonReward[401 + dataRow] ;
				if( setData == null ) break ;
				count++ ;

			}

			this.Content.ChildCount = count ;
		}


		// 領獎按鈕
		Datas.SeasonData.YestodayRanklist.HasReward.AddListener(this, (v)=>{
			this.BtnGet.EnableButton = v ;
		}) ;
		// 下次更新時間
		Datas.SeasonData.CurrentRanklist.AddListener(this, (RanklistData ranklist)=>{
			if( ranklist != null )
			{
				// The today view shows the hint text and hides the claim button; the yesterday
				// view does the reverse.
				var isToday = ranklist == Datas.SeasonData.TodayRanklist ;
				TxTitle.text = isToday ? "排行榜每十分鐘更新一次" : "於每周日05:00重置排名" ;
				TxDesc.SetActive(isToday) ;
				BtnGet.gameObject.SetActive(!isToday) ;
			}
		}) ;
	}

	public void GetReward()
	{
		StartCoroutine(this.RequestReward()) ;
	}

	IEnumerator RequestReward()
	{
		var req = new RID78Request() ;
		yield return Engine.Net.NetManager.Send(req) ;

		if( req.Result == null ) { DebugEx.LogError("rid78 is NULL") ; yield break ; }
		if( req.Status != Engine.Net.ResultCode.Success )
		{
			DebugEx.LogError("RID78發生錯誤未處理") ;
			yield break ;
		}

		var items = SBResource.ExAddResourceItemsFromServer(req.Result, true) ;
		DebugEx.Log("排行榜獎勵:", items.ExJoin(",")) ;
		// Setting HasReward to false fires its listeners, greying BtnGet here and hiding the
		// reward flag in SeasonRankingTabButtons.
		Datas.SeasonData.YestodayRanklist.HasReward.Value = false ;
	}

	void OnDisable()
	{
		Datas.SeasonData.YestodayRanklist.HasReward.RemoveAllListeners(this) ;
		Datas.SeasonData.CurrentRanklist.RemoveAllListeners(this) ;
	}
}
