/*
 * Playoff view with a round panel and a bracket panel. RefreshUI does nothing while hidden;
 * otherwise it lets the round panel read the shared current page data itself and hands the bracket
 * its teams and record.
 */
using Common.Data;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;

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

        EliteData.PageStruct pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;

        RoundPage.RefreshUI();
        PlayoffPage.RefreshUI(pageData.TeamDatas, pageData.GameData.RecordData);
    }
}
