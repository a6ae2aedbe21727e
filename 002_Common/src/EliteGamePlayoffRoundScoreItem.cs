/*
 * One game line in the playoff round panel: a 1-based game label, a score string in the
 * controller's left-win or right-win format, and the game id kept so a tap can watch that game.
 */
using UnityEngine;
using static Common.Data.Datas;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine.UI;
using Engine.Net;
using Engine.Message;
using Cyrevio.UI;

public class EliteGamePlayoffRoundScoreItem : BasePage
{
    [Comment("場次", CommentType.Info)]
    public Text TxIndex;
    [Comment("比分", CommentType.Info)]
    public Text TxScore;

    private string _gameId;

    public void SetData(string gameId, int index, int homeScore, int awayScore)
    {
        _gameId = gameId;
        // Index 0 is shown as game 1.
        TxIndex.text = string.Format("第{0}場", index + 1);

        // A tie takes the left-win format.
        if (homeScore >= awayScore)
        {
            TxScore.text = string.Format(EliteController.LEFT_WIN_COLOR, homeScore, awayScore);
        }
        else
        {
            TxScore.text = string.Format(EliteController.RIGHT_WIN_COLOR, homeScore, awayScore);
        }
    }

    public void WatchGame()
    {
        StartCoroutine(EliteController.WatchEliteGame(_gameId));
    }
}
