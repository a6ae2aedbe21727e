/*
 * Bracket panel for the running playoff that reuses the record bracket page and adds a title made
 * from a fixed label and the current page's name.
 */
using Common.Data;
using Common.Players.Enums;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;

public class EliteGamePlayoffPlayoffPage : EliteRecordPlayoffPage
{
    [Comment("上方抬頭", CommentType.Info)]
    public Text TxTitle;
    
    public override void RefreshUI(SeasonTeamStruct[] teamDatas, Json record)
    {
        // While hidden nothing is drawn, including the base bracket.
        if (gameObject.activeSelf == false)
            return;

        TxTitle.text = string.Format("季後賽{0}", Datas.EliteData.CurrentGroupData.CurrentPageData.Name);
        base.RefreshUI(teamDatas, record);
    }

    protected override void OnEnable()
    {
        // The title is blanked on enable so an old name doesn't show before the next RefreshUI.
        TxTitle.text = string.Empty;
        base.OnEnable();
    }
}
