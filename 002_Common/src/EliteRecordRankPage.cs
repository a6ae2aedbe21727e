/*
 * Standings list: RefreshUI stores the teams and the sorted record and sets one row per team, and
 * SetRankItemData fills each row by index. Each record row holds a 1-based team index, wins,
 * losses, runs scored and runs allowed.
 */
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;
using Engine.Utility;

public class EliteRecordRankPage : BasePage
{
    [Comment("排行捲軸內容", CommentType.Info)]
    public InfiniteLayoutGroup RankItemContent;

    SeasonTeamStruct[] _teamDatas;
    Json _rankDatas;

    protected virtual void OnEnable()
    {
        RankItemContent.GetComponentsInChildren<EliteRecordRankItem>().ForEach(row => row.Clear());
        RankItemContent.ChildCount = 0;
    }

    public void SetRankItemData(int index, GameObject row)
    {
        // Row 0 is taken as the leader, so games behind is its wins minus this row's wins. A
        // leader with 10 and a team with 7 gives 3; the leader itself gets -1, which shows as "-".
        int maxWinCount = _rankDatas[0][1].IntValue;
        int orginIndex = _rankDatas[index][0].IntValue - 1;
        var team = _teamDatas[orginIndex];
        int winCount = _rankDatas[index][1].IntValue;
        int loseCount = _rankDatas[index][2].IntValue;
        // A team with no games gets 0 rather than a division by zero; 7 wins and 3 losses give
        // 0.7.
        float winRate = (winCount + loseCount) > 0 ? (float)winCount / (winCount + loseCount) : 0;
        int winDiff = (index == 0) ? -1 : maxWinCount - winCount;
        int winScore = _rankDatas[index][3].IntValue;
        int loseScore = _rankDatas[index][4].IntValue;
        row.GetComponent<EliteRecordRankItem>().SetData(team, index + 1, winCount, loseCount, winRate, winDiff, winScore, loseScore);
    }

    public virtual void RefreshUI(SeasonTeamStruct[] teamDatas, Json record)
    {
        _teamDatas = teamDatas;
        _rankDatas = record;
        // The row count follows the team list, so the record needs at least that many rows.
        RankItemContent.ChildCount = _teamDatas.Length;
    }
}
