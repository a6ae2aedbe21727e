/*
 * Fills the regular-season ranking from the current page's rank data, where each row holds a
 * 1-based team number, wins and losses, in rank order. RefreshUI caches the teams and rows, sets
 * the top three heads and sizes the list. SetRowData then turns one row index into a filled item,
 * so it relies on RefreshUI having run first.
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

public class EliteGameGameRankPage : MonoBehaviour
{
    [Comment("排名容器", CommentType.Info)]
    public InfiniteLayoutGroup RankContent;
    [Comment("前三名大頭資訊", CommentType.Info)]
    public EliteHead[] RankHeads;

    private SeasonTeamStruct[] _teamDatas;
    private Json _rankData;

    private void OnEnable()
    {
        RefreshUI();
    }
        
    public void RefreshUI()
    {
        if (gameObject.activeSelf == false)
            return;
        
        EliteData.PageStruct pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;
        _teamDatas = pageData.TeamDatas;
        _rankData = pageData.GameData.RankData;

        if (_rankData != null)
        {
            // 更新前三名頭像
            for (int i = 0; i < 3; i++)
            {
                // Needs at least three rows; a team number of 5 reads _teamDatas[4].
                int index = _rankData[i][0].IntValue - 1;
                SeasonTeamStruct team = _teamDatas[index];
                RankHeads[i].SetData(team, PlayerImageSize.MID);
            }

            // 更新排名
            RankContent.ChildCount = EliteData.MAX_TEAM_COUNT;
        }
    }

    public void SetRowData(int index, GameObject go)
    {
        // Row 0 is the leader, so its wins are the mark every gap is measured from.
        var winMax = _rankData[0][1].IntValue;
        int teamIndex = _rankData[index][0].IntValue - 1;

        SeasonTeamStruct team = _teamDatas[teamIndex];
        int winCount = _rankData[index][1].IntValue;
        int loseCount = _rankData[index][2].IntValue;
        float winRate = ((float)winCount / (float)(winCount + loseCount));
        // With the leader on 10 wins and this row on 7, the gap is 3. The leader itself gets -1,
        // which the item shows as a dash.
        int winDiff = index == 0 ? -1 : (winMax - winCount);

        var data = go.GetComponent<EliteGameGameRankItem>();
        data.SetData(team.Id, index + 1, team.Name, winCount, loseCount, winRate, winDiff);
    }
}
