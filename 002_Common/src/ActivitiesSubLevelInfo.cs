/*
 * Shows an event stronghold's description text and a countdown whose text and colour are set from
 * outside through UpdateRemainTime.
 */
using UnityEngine.UI;
using UnityEngine;
using Common.Settings;
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;

public class ActivitiesSubLevelInfo : BaseObj<WarSubLevelStruct> {

    [HeavyDutyInspector.Comment("UI 據點時間", HeavyDutyInspector.CommentType.Info)]
    public Text UITime;

    [HeavyDutyInspector.Comment("UI 據點內容", HeavyDutyInspector.CommentType.Info)]
    public Text UIContent;

    #region Call Back

    protected override void InitialCardInfo() {
        SetTextContent(UIContent, _info.Content);
    }

    public void UpdateRemainTime(int time) {
        SetTextContent(UITime, NumberExtension.ExFormatTimeHHMMSS(time));
        // More than 30 minutes stays white and anything at or below it turns red, e.g. 1801
        // seconds is white and 1800 is red.
        UITime.color = time > 30 * 60 ? Color.white : Color.red;
    }
    #endregion
}
