/*
 * One line of the regular-season game record: home and away names, with the user's team in a
 * different color, and a score string built from the controller's left-win or right-win format.
 * The game id is kept so a tap can watch that game.
 */
using UnityEngine;
using static Common.Data.Datas;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine.UI;
using Engine.Net;
using Engine.Message;
using Cyrevio.UI;
using DG.Tweening;

public class EliteGameGameRecordItem : BasePage
{
    [Comment("主場隊名", CommentType.Info)]
    public Text TxHomeName;
    [Comment("客場隊名", CommentType.Info)]
    public Text TxAwayName;
    [Comment("比數", CommentType.Info)]
    public Text TxScore;

    private static readonly Color NORMAL_COLOR = new Color32(0x17, 0x0d, 0x07, 0xff);
    private static readonly Color ME_COLOR = new Color32(0x8c, 0x1f, 0x1f, 0xff);

    private string _gameId;

    public void SetData(string gameId, SeasonTeamStruct home, SeasonTeamStruct away, int homeScore, int awayScore)
    {
        _gameId = gameId;
        TxHomeName.text = home.Name;
        SetTextColor(TxHomeName, home);
        TxAwayName.text = away.Name;
        SetTextColor(TxAwayName, away);

        // A tie uses the left-win format too; both formats receive the home score first and the
        // away score second.
        if (homeScore >= awayScore)
        {
            TxScore.text = string.Format(EliteController.LEFT_WIN_COLOR, homeScore, awayScore);
        }
        else
        {
            TxScore.text = string.Format(EliteController.RIGHT_WIN_COLOR, homeScore, awayScore);
        }
    }

    public void SetTextColor(Text tx, SeasonTeamStruct team)
    {
        // A team whose id matches UserData.Id gets ME_COLOR, and every other team gets
        // NORMAL_COLOR.
        if (team.Id == UserData.Id)
        {
            tx.color = ME_COLOR;
        }
        else
        {
            tx.color = NORMAL_COLOR;
        }
    }

    public void WatchGame()
    {
        StartCoroutine(EliteController.WatchEliteGame(_gameId));
    }
}
