using Common.Data;
using Common.Data.Datas;
using Common.Data.Datas.Settings;
using Common.Models;
using Common.Models.ResponseModels;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Models.UpdateModels;

/// <summary>
/// Shows the gold, silver and bronze medal counts and the three reward flags. Each one follows its
/// own observed value while the page is enabled.
/// </summary>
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
        // Each count is written as "x N". For example, 3 gold medals shows "x 3".
        SeasonData.Achieve.GoldMedalCount
            .AddListener(this, (int v) =>
            {
                TxGoldMedal.text = "x {1}".ExCombineString(v);
            });

        SeasonData.Achieve.SilverMedalCount
            .AddListener(this, (int v) =>
            {
                TxSilverMedal.text = "x {1}".ExCombineString(v);
            });

        SeasonData.Achieve.BronzeMedalCount
            .AddListener(this, (int v) =>
            {
                TxBronzeMedal.text = "x {1}".ExCombineString(v);
            });

        // Every reward flag's visibility follows its bool directly: true shows it and false hides
        // it.
        SeasonData.YestodayRanklist.HasReward
            .AddListener(this, (bool v) => {
                RankingRewardFlag.SetActive(v);
            });

        SeasonData.Achieve.HasMedalReward
            .AddListener(this, (bool v) => {
                MedalRewardFlag.SetActive(v);
            });

        SeasonData.Achieve.HasRecordReward
            .AddListener(this, (bool v) => {
                RecordRewardFlag.SetActive(v);
            });
    }

    /// <summary>
    /// Every listener added in OnEnable is removed here. Any new listener needs a matching removal.
    /// </summary>
    private void OnDisable()
    {
        SeasonData.Achieve.GoldMedalCount.RemoveAllListeners(this);
        SeasonData.Achieve.SilverMedalCount.RemoveAllListeners(this);
        SeasonData.Achieve.BronzeMedalCount.RemoveAllListeners(this);
        SeasonData.YestodayRanklist.HasReward.RemoveAllListeners(this);
        SeasonData.Achieve.HasMedalReward.RemoveAllListeners(this);
        SeasonData.Achieve.HasRecordReward.RemoveAllListeners(this);
    }
}
