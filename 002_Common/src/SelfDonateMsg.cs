/*
 * Personal donation card. Show activates it, passes the record to ResetCard, and covers the card
 * with UI_Mask when donating is not allowed. The InitialCardInfo override fills the condition
 * rows, bonus percentages and tip texts from Info and the settings tables.
 */
using Engine;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class SelfDonateMsg : BaseObj<DonatePersonalStruct>
{
    #region Judge
    public enum DonateType{
        STAMINA = 1,
        SEAL = 2,
        FOOD = 3,
        JADE1 = 4,
        GOLD = 5,
    }
    #endregion


    #region Public Variable
    [Comment("尚未滿24小時遮罩")]
    public GameObject UI_Mask;
    [Comment("條件")]
    public CorpsDonateConditionRow[] UI_Condition;
    [Comment("文字-總貢獻")]
    public Text UI_TotalDonate;
    [Comment("文字-貢獻比例")]
    public Text UI_Proportion;
    [Comment("文字-貢獻名稱")]
    public Text UI_DonateName;
    [Comment("文字-貢獻說明")]
    public Text UI_TodayTip;
    [Comment("文字-貢獻排名說明")]
    public Text UI_RankTip;
    [Comment("文字-貢獻額外獲得")]
    public Text[] UI_Percent;
    #endregion

    public void Show (bool canDonate, DonatePersonalStruct info = null)
    {
	    this.gameObject.SetActive(true);

        ResetCard(info);
        UI_Mask.SetActive(!canDonate);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    protected override void InitialCardInfo()
    {
        // At least five condition rows are required; with fewer, nothing on the card is filled.
        if (UI_Condition.Length < 5)
            return;

        var totalDonate = 0f;
        for(int i = 0; i < UI_Condition.Length; i++) {
            // Row i uses donation id i+1, so row 0 reads CorpsDonate[1] and Info.Donate[1].
            var index = i + 1;  //DB ID 開始為 1
            UI_Condition[i].ResetCard(new int[] { SBSettings.CorpsDonate[index].StringID, Info.Donate[index].Condition, Info.Donate[index].Donate, index });
            // The total adds each row's Donate value as it stands after that row's ResetCard.
            totalDonate += UI_Condition[i].Donate;
        }

        // UI_Percent[i] shows CorpsDefinition[29+i] scaled by 100; for example, 0.05 gives "5%".
        for (int i = 0; i < UI_Percent.Length; i++)
            SetTextContent(UI_Percent[i], (SBSettings.CorpsDefinition[29 + i].FloatValue * 100f).ToString() + "%");

        SetTextContent(UI_TodayTip, StringExtension.ExCombineString(SBSettings.CorpsDefinition[414].StrName, new object[] { SBSettings.CorpsDonate[5].Limit, SBSettings.CorpsDefinition[35].Value, SBSettings.CorpsDefinition[36].Value, SBSettings.Basic[SBSettings.CorpsDefinition[37].Value].Name }));
        SetTextContent(UI_RankTip, SBSettings.CorpsDefinition[415].StrName);

        SetTextContent(UI_Proportion, StringExtension.ExCombineString(SBSettings.CorpsDefinition[416].StrName, new object[] { Info.Percent }));
        // Day is used as an offset into ids starting at 420; for example, Day 2 reads entry 422.
        SetTextContent(UI_DonateName, SBSettings.CorpsDefinition[420 + (int)Info.Day].StrName );
        SetTextContent(UI_TotalDonate, StringExtension.ExCombineString(SBSettings.CorpsDefinition[419].StrName, new object[] { totalDonate }));
    }
}
