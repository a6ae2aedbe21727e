/*
 * Shows a rank-up panel comparing the previous and new season level and rank names, derived from
 * the current season exp. It plays the arrow animation each time it is enabled, and OnCancle hides
 * the panel.
 */
using static Common.Data.Datas;
using Common.Settings;
using Engine.Settings;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class SeasonGameUpgradePage : BasePage
{
    [Comment("舊功勳等級")]
    public Text TxOldExpLv;

    [Comment("舊功勳官階名稱")]
    public Text TxOldExpName;

    [Comment("新功勳等級")]
    public Text TxNewExpLv;

    [Comment("新功勳官階名稱")]
    public Text TxNewExpName;

    [Comment("晉級面板箭頭動畫")]
    public Animator ArrowAnimator;

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        int lv = SBSettings.SeasonLevel.ExpToLv(SeasonData.Base.Exp.Value);
        TxNewExpLv.text = "官階 Lv.{1}".ExCombineString(lv);
        TxNewExpName.text = SBSettings.SeasonLevel.ExpLvToName(lv);

        // The old level is taken as exactly one below the new one: exp at level 5 shows 4 as the
        // old level.
        int oldLv = lv - 1;
        TxOldExpLv.text = "官階 Lv.{1}".ExCombineString(oldLv);
        TxOldExpName.text = SBSettings.SeasonLevel.ExpLvToName(oldLv);

        ArrowAnimator.Play("SeasonGameUpgradePage_arrow");
    }

    public void OnCancle()
    {
        gameObject.SetActive(false);
    }
}
