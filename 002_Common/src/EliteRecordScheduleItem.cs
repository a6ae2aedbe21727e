/*
 * One schedule row: shows the game type, both teams' names, win-loss records and scores,
 * highlights the winner's score, and flags whether the followed team won. It keeps the game id and
 * both teams so the row's buttons can open either team's info or watch the game.
 */
using Common;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class EliteRecordScheduleItem : MonoBehaviour
{
    [Comment("季賽類別", CommentType.Info)]
    public Text TxType;
    [Comment("客場資訊", CommentType.Info)]
    public TeamPanel AwayTeam;
    [Comment("主場資訊", CommentType.Info)]
    public TeamPanel HomeTeam;
    [Comment("勝利旗標", CommentType.Info)]
    public GameObject WinFlag;
    [Comment("失敗旗標", CommentType.Info)]
    public GameObject LoseFlag;

    /// <summary>
    /// Serializable so the label references for both sides can be assigned in the inspector.
    /// </summary>
    [System.Serializable]
    public class TeamPanel
    {
        [Comment("玩家名稱", CommentType.Info)]
        public Text TxName;
        [Comment("勝敗數", CommentType.Info)]
        public Text TxWinLoseCount;
        [Comment("分數", CommentType.Info)]
        public Text TxScore;
    }

    string _gameId;
    SeasonTeamStruct _homeTeam;
    SeasonTeamStruct _awayTeam;

    /// <summary>
    /// The stored game id and teams are kept; only the visible labels and flags are reset.
    /// </summary>
    public void Clear()
    {
        TxType.text = string.Empty;
        var teams = new[] { AwayTeam, HomeTeam };
        foreach (var team in teams) {
            team.TxName.text = string.Empty;
            team.TxScore.text = string.Empty;
            team.TxWinLoseCount.text = string.Empty;
        }
        WinFlag.SetActive(false);
        LoseFlag.SetActive(false);
    }

    public void SetData(string gameId,
                        string title,
                        SeasonTeamStruct homeTeam,
                        int homeWinCount, int homeLoseCount, int homeScore,
                        SeasonTeamStruct awayTeam,
                        int awayWinCount, int awayLoseCount, int awayScore,
                        bool isHomeWin,
                        bool isPlayerWin)
    {
        _gameId = gameId;
        _homeTeam = homeTeam;
        _awayTeam = awayTeam;

        TxType.text = title;

        HomeTeam.TxName.text = homeTeam.Name;
        // The win and loss counts are placed into the template by ExCombineString.
        HomeTeam.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(homeWinCount, homeLoseCount);
        HomeTeam.TxScore.text = homeScore.ToString();
        // The winner's score gets the first colour and the loser's the grey (146,146,146); the
        // away side applies the opposite test.
        HomeTeam.TxScore.color = isHomeWin ? ColorEx.GetColorFromRGB(254, 204, 31) : ColorEx.GetColorFromRGB(146,146,146);

        AwayTeam.TxName.text = awayTeam.Name;
        AwayTeam.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(awayWinCount, awayLoseCount);
        AwayTeam.TxScore.text = awayScore.ToString();
        AwayTeam.TxScore.color = isHomeWin ? ColorEx.GetColorFromRGB(146, 146, 146) : ColorEx.GetColorFromRGB(254, 204, 31);

        // Exactly one of the two flags is shown after SetData.
        WinFlag.SetActive(isPlayerWin);
        LoseFlag.SetActive(!isPlayerWin);
    }

    public void WatchAwayTeamInfo()
    {
        StartCoroutine(EliteController.ShowTeamInfo(_awayTeam.Id));
    }

    public void WatchHomeTeamInfo()
    {
        StartCoroutine(EliteController.ShowTeamInfo(_homeTeam.Id));
    }

    public void WatchGame()
    {
        // Skips rows that have no game id.
        if (string.IsNullOrEmpty(_gameId)) { return; }
        StartCoroutine(EliteController.WatchEliteGame(_gameId));
    }
}
