/*
 * One row of the regular-season ranking: it formats the given rank, record, rate and gap into
 * text, and it keeps the team id so a tap can open that team's info.
 */
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings;
using DG.Tweening;
using Common.Players.Enums;
using Engine.Message;
using Engine.Net;

public class EliteGameGameRankItem : MonoBehaviour
{
    [Comment("排名", CommentType.Info)]
    public Text TxRank;
    [Comment("玩家姓名", CommentType.Info)]
    public Text TxName;
    [Comment("勝場", CommentType.Info)]
    public Text TxWinCount;
    [Comment("敗場", CommentType.Info)]
    public Text TxLoseCount;
    [Comment("勝率", CommentType.Info)]
    public Text TxWinRate;
    [Comment("勝差", CommentType.Info)]
    public Text TxWinDiff;

    private string _teamId;

    public void SetData(string teamId, int rank, string name, int winCount, int loseCount, float winRate, int winDiff)
    {
        _teamId = teamId;
        TxRank.text = rank.ToString();
        TxName.text = name;
        TxWinCount.text = winCount.ToString();
        TxLoseCount.text = loseCount.ToString();
        // Three decimals, so a rate of 0.7 shows as 0.700.
        TxWinRate.text = winRate.ToString("f3");
        // A negative gap shows as a dash; the rank page passes -1 for the leader.
        TxWinDiff.text = winDiff >= 0 ? winDiff.ToString() : "-";
    }

    public void WatchTeamInfo()
    {
        // No team has been set yet, so there is nothing to open.
        if (string.IsNullOrEmpty(_teamId))
            return;

        StartCoroutine(EliteController.ShowTeamInfo(_teamId));
    }
}
