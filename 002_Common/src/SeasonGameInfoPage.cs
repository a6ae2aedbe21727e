/*
 * Shows the player's season achievement counters and reward indicators: gold, silver and bronze
 * medal counts, and three flags for ranking, medal and record rewards. While the page is enabled,
 * a listener registered under this page is attached to each of six observed values in the shared
 * season data, and each listener copies its value into one widget. OnDisable removes each of those
 * six subscriptions, so the subscribe and unsubscribe lists must be kept in step when a widget is
 * added or removed.
 */
using Common.Data;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class SeasonGameInfoPage : BasePage
{
    [Comment("金牌次數")]
    public Text TxGoldMedal;

    [Comment("銀牌次數")]
    public Text TxSilverMedal;

    [Comment("銅牌次數")]
    public Text TxBronzeMedal;

    [Comment("排行榜獎勵旗標")]
    public GameObject RankingRewardFlag;
    
    [Comment("獎章成就獎勵旗標")]
    public GameObject MedalRewardFlag;

    [Comment("記錄成就獎勵旗標")]
    public GameObject RecordRewardFlag;

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        // Each medal count is placed into the "x {1}" template next to its medal.
        Datas.SeasonData.Achieve.GoldMedalCount
            .AddListener(this, (int v) =>
            {
                TxGoldMedal.text = "x {1}".ExCombineString(v);
            });

        Datas.SeasonData.Achieve.SilverMedalCount
            .AddListener(this, (int v) =>
            {
                TxSilverMedal.text = "x {1}".ExCombineString(v);
            });

        Datas.SeasonData.Achieve.BronzeMedalCount
            .AddListener(this, (int v) =>
            {
                TxBronzeMedal.text = "x {1}".ExCombineString(v);
            });

        // This flag follows the ranking list data, not the Achieve data used by the other five
        // values.
        Datas.SeasonData.YestodayRanklist.HasReward
            .AddListener(this, (bool v) => {
                RankingRewardFlag.SetActive(v);
            });

        Datas.SeasonData.Achieve.HasMedalReward
            .AddListener(this, (bool v) => {
                MedalRewardFlag.SetActive(v);
            });

        Datas.SeasonData.Achieve.HasRecordReward
            .AddListener(this, (bool v) => {
                RecordRewardFlag.SetActive(v);
            });
    }

    private void OnDisable()
    {
        Datas.SeasonData.Achieve.GoldMedalCount.RemoveAllListeners(this);
        Datas.SeasonData.Achieve.SilverMedalCount.RemoveAllListeners(this);
        Datas.SeasonData.Achieve.BronzeMedalCount.RemoveAllListeners(this);
        Datas.SeasonData.YestodayRanklist.HasReward.RemoveAllListeners(this);
        Datas.SeasonData.Achieve.HasMedalReward.RemoveAllListeners(this);
        Datas.SeasonData.Achieve.HasRecordReward.RemoveAllListeners(this);
    }
}
