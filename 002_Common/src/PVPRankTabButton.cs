/*
 * Owns the today/yesterday tab pair and the reward flag shown while yesterday's reward is
 * claimable. Choosing a tab sets Datas.PvpData.CurrentRanklist, and listeners on that value in
 * both rank panels reload rows and switch buttons.
 */
using UnityEngine;
using Cyrevio.UI;
using Common.Data;
using static Common.Data.PVPData;
using HeavyDutyInspector;

public class PVPRankTabButton : MonoBehaviour
{
    [Comment("獎勵旗標", HeavyDutyInspector.CommentType.None)]
    public GameObject RewardFlag;
    [Comment("Tab 今日", HeavyDutyInspector.CommentType.None)]
    public TabButton TabToday;
    [Comment("Tab 昨日", HeavyDutyInspector.CommentType.None)]
    public TabButton TabYesterday;

    public void OnEnable()
    {
        Datas.PvpData.YesterdayRanklist.HasReward.AddListener(this, (bool v) =>
        {
            RewardFlag.SetActive(v);
        });

        InitialTab();
    }

    /// <summary>
    /// Keeps the list chosen earlier, or defaults to today when none is set. Any list that is not
    /// today's is treated as yesterday's, so the value and both tab states always agree.
    /// </summary>
    public void InitialTab()
    {
        PVPRankListData defaultRanklist = Datas.PvpData.TodayRanklist;
        if (Datas.PvpData.CurrentRanklist.Value != null)
        {
            defaultRanklist = Datas.PvpData.CurrentRanklist.Value;
        }
        if (defaultRanklist == Datas.PvpData.TodayRanklist)
        {
            // Writing the value again even when unchanged keeps the tabs in step with it.
            Datas.PvpData.CurrentRanklist.Value = Datas.PvpData.TodayRanklist;
            TabToday.IsOn = true;
            TabYesterday.IsOn = false;
        }
        else
        {
            Datas.PvpData.CurrentRanklist.Value = Datas.PvpData.YesterdayRanklist;
            TabToday.IsOn = false;
            TabYesterday.IsOn = true;
        }
    }

    public void ChangePage(TabButtonGroup tabGroup)
    {
        // Any checked button other than TabToday selects yesterday's list.
        if (tabGroup.CheckedButton == TabToday)
        {
            Datas.PvpData.CurrentRanklist.Value = Datas.PvpData.TodayRanklist;
        }
        else
        {
            Datas.PvpData.CurrentRanklist.Value = Datas.PvpData.YesterdayRanklist;
        }
    }

    public void OnDisable()
    {
        Datas.PvpData.YesterdayRanklist.HasReward.RemoveAllListeners(this);
    }

   
}
