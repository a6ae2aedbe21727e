/*
 * Switches the ranking between the today and yesterday lists: each Go method writes the shared
 * CurrentRanklist, which the ranking panels listen to, and swaps the focus buttons. On enable it
 * reopens the list chosen before, defaulting to today when none is set, and mirrors HasReward onto
 * RewardFlag.
 */
using UnityEngine;

public class SeasonRankingTabButtons : MonoBehaviour
{
	[HeavyDutyInspector.Comment("焦點狀態按鈕: 今日, 昨日", HeavyDutyInspector.CommentType.None)]
	public GameObject[] FocusButtons ;
	[HeavyDutyInspector.Comment("獎勵旗標", HeavyDutyInspector.CommentType.None)]
	public GameObject RewardFlag ;

	void OnEnable()
	{
		Common.Data.Datas.SeasonData.YestodayRanklist.HasReward.AddListener(this, (v)=>{
			this.RewardFlag.SetActive(v) ;
		} );

		var ranklist = Common.Data.Datas.SeasonData.TodayRanklist ;
		if( Common.Data.Datas.SeasonData.CurrentRanklist.Value != null )
		{
			ranklist = Common.Data.Datas.SeasonData.CurrentRanklist.Value ;
		}

		if( ranklist == Common.Data.Datas.SeasonData.TodayRanklist )
		{
			this.GoTodayRanklist() ;
		}
		else
		{
			this.GoYesterdayRanklist() ;
		}
	}

	public void GoTodayRanklist()
	{
		Common.Data.Datas.SeasonData.CurrentRanklist.Value = Common.Data.Datas.SeasonData.TodayRanklist ;
		// FocusButtons index 0 marks today and index 1 marks yesterday.
		FocusButtons[0].SetActive(true) ;
		FocusButtons[1].SetActive(false) ;
	}

	public void GoYesterdayRanklist()
	{
		Common.Data.Datas.SeasonData.CurrentRanklist.Value = Common.Data.Datas.SeasonData.YestodayRanklist ;
		FocusButtons[0].SetActive(false) ;
		FocusButtons[1].SetActive(true) ;
	}

	void OnDisable()
	{
		Common.Data.Datas.SeasonData.YestodayRanklist.HasReward.RemoveAllListeners(this) ;
	}
}
