using Common.Data.Datas;
using Common.Settings;
using Common.Variable;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using Engine.Games.CSEngine;
using MsgPack;

/// <summary>
/// Playoff view: round details on the left and the bracket on the right, both from the current
/// page's data.
/// </summary>
public class EliteGamePlayoffPage : BasePage
{
    [Comment("左邊賽事資訊", CommentType.None)]
    public EliteGamePlayoffRoundPage RoundPage;
    [Comment("右邊樹狀資訊", CommentType.None)]
    public EliteGamePlayoffPlayoffPage PlayoffPage;

    public void RefreshUI()
    {
        if (gameObject.activeSelf == false)
            return;

        EliteData.PageStruct pageData = EliteData.CurrentGroupData.CurrentPageData;

        RoundPage.RefreshUI();
        PlayoffPage.RefreshUI(pageData.TeamDatas, pageData.GameData.RecordData);
    }
}
