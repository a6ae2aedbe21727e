/*
 * One standings row: fills the labels from figures computed by the page and keeps the team id so a
 * tap can open that team's info. Clear blanks the row and drops the id.
 */
using Common;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;


public class EliteRecordRankItem : MonoBehaviour
{
    [Comment("名次", CommentType.Info)]
    public Text TxRank;
    [Comment("玩家姓名", CommentType.Info)]
    public Text TxName;
    [Comment("勝場數", CommentType.Info)]
    public Text TxWinCount;
    [Comment("敗場數", CommentType.Info)]
    public Text TxLoseCount;
    [Comment("勝率", CommentType.Info)]
    public Text TxWinRate;
    [Comment("勝差", CommentType.Info)]
    public Text TxWinDiff;
    [Comment("總得分", CommentType.Info)]
    public Text TxWinScore;
    [Comment("總失分", CommentType.Info)]
    public Text TxLoseScore;

    string _teamId;

    public void Clear()
    {
        TxRank.text = string.Empty;
        TxName.text = string.Empty;
        TxWinCount.text = string.Empty;
        TxLoseCount.text = string.Empty;
        TxWinRate.text = string.Empty;
        TxWinDiff.text = string.Empty;
        TxWinScore.text = string.Empty;
        TxLoseScore.text = string.Empty;
        _teamId = null;
    }

    public void SetData(SeasonTeamStruct team, int rank, int winCount, int loseCount, float winRate, int winDiff, int winScore, int loseScore)
    {
        TxRank.text = rank.ToString();
        TxName.text = team.Name;
        TxWinCount.text = winCount.ToString();
        TxLoseCount.text = loseCount.ToString();
        // Three decimals, so 0.6667 shows as "0.667".
        TxWinRate.text = winRate.ToString("f3");
        // A negative difference, which the page passes for the leader, shows "-".
        TxWinDiff.text = (winDiff >= 0) ? winDiff.ToString() : "-";
        TxWinScore.text = winScore.ToString();
        TxLoseScore.text = loseScore.ToString();
        _teamId = team.Id;
    }

    public void WatchTeamInfo()
    {
        // Does nothing on a cleared row.
        if (string.IsNullOrEmpty(_teamId)) { return; }
        StartCoroutine(EliteController.ShowTeamInfo(_teamId));
    }
}
