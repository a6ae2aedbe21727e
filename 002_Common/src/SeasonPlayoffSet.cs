/*
 * Renders one team slot in a playoff pairing. SetData fills the captain portrait, name, win count
 * and win line, and remembers the season and team ids. Hide blanks the slot and forgets the team.
 * WatchTeamInfo uses the remembered ids to open team info through
 * SeasonController.RequestTeamInfo.
 */
using Common.Players;
using Common.Players.Enums;
using Engine;
using UnityEngine;
using UI = UnityEngine.UI;

/// <summary>
/// 季賽淘汰賽對決
/// </summary>
public class SeasonPlayoffSet : MonoBehaviour
{
    #region Inspector

    [HeavyDutyInspector.Comment("頭像區塊", HeavyDutyInspector.CommentType.Info)]
    public GameObject HeadGroup;

    [HeavyDutyInspector.Comment("隊長頭像", HeavyDutyInspector.CommentType.Info)]
    public UI.RawImage ImgCaptain;

    [HeavyDutyInspector.Comment("隊名", HeavyDutyInspector.CommentType.Info)]
    public UI.Text TxName;

    [HeavyDutyInspector.Comment("獲勝次數父物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject TxWinCountParent;

    [HeavyDutyInspector.Comment("獲勝次數實例", HeavyDutyInspector.CommentType.Info)]
    public GameObject TxWinCountSource;

    [HeavyDutyInspector.Comment("獲勝線條", HeavyDutyInspector.CommentType.Info)]
    public GameObject WinLine;

    #endregion

    private string _seasonId;
    protected string _teamId;

    private SeasonImgNum TxWinCount;

    #region 公開存取方法

    public void Hide()
    {
        HeadGroup.SetActive(false);

        if (WinLine != null)
        {
            WinLine.SetActive(false);
        }

        if (TxWinCount != null)
        {
            TxWinCount.SetActive(false);
        }

        // With no team id, WatchTeamInfo returns early, so a hidden slot cannot open team info.
        _teamId = null;
    }
    public void SetData(string seasonId, string teamId, int captainId, string name, int winCount, bool isWin, bool hasResult)
    {
        _teamId = teamId;
        _seasonId = seasonId;

        HeadGroup.SetActive(true);

        TxName.text = name;

        var player = new Common.Players.PlayerBase(captainId);
        player.AddPlayerImage(Common.Players.Enums.PlayerImageSize.MID, ImgCaptain);

        // The win count widget is instantiated once, on the first SetData that finds both the
        // parent and the source assigned, and is reused after that.
        if (TxWinCount == null && TxWinCountParent != null && TxWinCountSource != null)
        {
            var obj = GameObjectExtension.ExAddChild(TxWinCountParent, TxWinCountSource);
            TxWinCount = obj.GetComponent<SeasonImgNum>();
        }

        if (TxWinCount != null)
        {
            TxWinCount.SetActive(true);
            // The second argument is true only when the match has a result and this team lost it.
            TxWinCount.SetNum(winCount, hasResult && !isWin);
        }

        if (WinLine != null)
        {
            // The line shows only once the match has a result: full opacity for the winner, 0.23
            // alpha otherwise.
            WinLine.SetActive(hasResult);

            var lineImg = WinLine.GetComponent<UI.Image>();
            Color c = lineImg.color;
            c.a = (isWin) ? 1f : 0.23f;
            lineImg.color = c;
        }
    }
    public virtual void WatchTeamInfo()
    {
        // Both ids come from SetData, and Hide clears the team id.
        if (string.IsNullOrEmpty(_seasonId) || string.IsNullOrEmpty(_teamId))
        {
            return;
        }

        StartCoroutine(SeasonController.RequestTeamInfo(_seasonId, _teamId));
    }

    #endregion
}
