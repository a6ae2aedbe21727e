/*
 * Fills a fixed set of record slots from the current page's record data, which is keyed by slot
 * number. Each present entry holds the game id, the 1-based home and away team numbers and the two
 * scores. Slots with no entry are hidden, so a short record leaves the trailing rows off.
 */
using Common.Data;
using Engine.Message;
using HeavyDutyInspector;
using UnityEngine;
using Engine.Net;
using Engine.Utility;

public class EliteGameGameRecordPage : MonoBehaviour
{
    [Comment("記錄欄位", CommentType.Info)]
    public EliteGameGameRecordItem[] RecordItems;

    private void OnEnable()
    {
        RefreshUI();
    }
        
    public void RefreshUI()
    {
        if (gameObject.activeSelf == false)
            return;
        
        EliteData.PageStruct pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;
        SeasonTeamStruct[] teamDatas = pageData.TeamDatas;
        Json recordData = pageData.GameData.RecordData;

        for (int i = 0, imax = RecordItems.Length; i < imax; i++)
        {
            if (recordData.ContainsKey(i))
            {
                Json gameData = recordData[i];
                string gameId = gameData[0].StringValue;
                // The 1-based numbers become array indexes, so home team 4 reads teamDatas[3].
                int homeIndex = gameData[1].IntValue - 1;
                int awayIndex = gameData[2].IntValue - 1;
                int homePoints = gameData[3].IntValue;
                int awayPoints = gameData[4].IntValue;

                var row = RecordItems[i];
                row.SetActive(true);
                row.SetData(gameId, teamDatas[homeIndex], teamDatas[awayIndex], homePoints, awayPoints);
            }
            else
            {
                RecordItems[i].SetActive(false);
            }
        }
    }
}
