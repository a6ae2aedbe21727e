/*
 * Fills a battle result card from the Json in _info. It reads the home and away entries under
 * BATTLE_TAG and shows each side's portrait, name and score. It then switches on one of four
 * result banners. When ByWho matches either side's name, the card shows Win or Lose from that
 * side's view; otherwise it shows HomeWin or AwayWin. The three flags and ByWho are set only in
 * InitialCardInfo, so they stay false or null until it runs.
 */
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class BattleReduceResultInfo : BaseObj<Json>
{
    [HeavyDutyInspector.Comment("贏")]
    public GameObject Win;
    [HeavyDutyInspector.Comment("輸")]
    public GameObject Lose;
    [HeavyDutyInspector.Comment("主場贏")]
    public GameObject HomeWin;
    [HeavyDutyInspector.Comment("客場贏")]
    public GameObject AwayWin;
    [HeavyDutyInspector.Comment("客場角色")]
    public RawImage UIAwayImage;
    [HeavyDutyInspector.Comment("客場姓名")]
    public Text UIAwayName;
    [HeavyDutyInspector.Comment("客場分數")]
    public Text UIAwayScore;
    [HeavyDutyInspector.Comment("主場角色")]
    public RawImage UIHomeImage;
    [HeavyDutyInspector.Comment("主場姓名")]
    public Text UIHomeName;
    [HeavyDutyInspector.Comment("主場分數")]
    public Text UIHomeScore;

    public bool HasWhoJoin
    {
        get;
        private set;
    }

    public bool IsWhoWin
    {
        get;
        private set;
    }

    public bool IsHomeWin
    {
        get;
        private set;
    }

    /// <summary>
    /// 不一定是登入帳號, 要注意
    /// </summary>
    public string ByWho
    {
        get;
        private set;
    }

    protected override void InitialCardInfo()
    {
        // Entry 1 of the battle tag holds the side list under "i". Element 0 is home and element 1
        // is away, and each side is laid out as [name, team id, score].
        Json battleInfo = _info[BattleStage.BATTLE_TAG][1]["i"];

        Json homeInfo = battleInfo[0];
        Json awayInfo = battleInfo[1];

        int homeTeamID = homeInfo[1].IntValue;
        int awayTeamID = awayInfo[1].IntValue;

        // Each team id builds a PlayerBase, which is given the matching RawImage at GREAT size.
        Common.Players.PlayerBase bHomeTeam = new Common.Players.PlayerBase(homeTeamID);
        bHomeTeam.AddPlayerImage(Common.Players.Enums.PlayerImageSize.GREAT, UIHomeImage);

        Common.Players.PlayerBase bAwayTeam = new Common.Players.PlayerBase(awayTeamID);
        bAwayTeam.AddPlayerImage(Common.Players.Enums.PlayerImageSize.GREAT, UIAwayImage);

        string homeName = homeInfo[0].StringValue;
        string awayName = awayInfo[0].StringValue;

        SetTextContent(UIAwayName, awayName);
        SetTextContent(UIHomeName, homeName);

        int homeScore = homeInfo[2].IntValue;
        int awayScore = awayInfo[2].IntValue;

        //戰鬥畫面雙方有計算支援加成，故此處會有      |--->顯示比數|<---誤差顯示(移除顯示)
        //gvg雙方是以原分數來做計算                     |--->顯示比數|<---誤差顯示(移除顯示)

        SetTextContent(UIAwayScore, awayScore.ToString());
        SetTextContent(UIHomeScore, homeScore.ToString());

        // A draw counts as a home win; scores 3 and 3 give IsHomeWin true.
        IsHomeWin = homeScore >= awayScore;
        // When the by-who entry casts to null, the logged-in user's nickname is used instead.
        ByWho = (string)_info[BattleStage.BATTLE_BYWHO_TAG] ?? Common.Data.Datas.UserData.NickName;

        // Sides are matched by display name, not by id.
        HasWhoJoin = ByWho == homeName || ByWho == awayName;

        // Example: home "A" scores 5, away "B" scores 3, and ByWho is "B". HasWhoJoin is true and
        // IsHomeWin is true, so IsWhoWin is false and the Lose banner is shown.
        IsWhoWin = HasWhoJoin && (ByWho == homeName && IsHomeWin || ByWho == awayName && !IsHomeWin); 

        //判斷是哪方贏了    是否為操作者輸贏
        if (HasWhoJoin)
        {
            if (IsWhoWin)
            {
                Win.SetActive(true);
            }
            else
            {
                Lose.SetActive(true);
            }
        }
        else
        {
            if (IsHomeWin)
            {
                HomeWin.SetActive(true);
            }
            else
            {
                AwayWin.SetActive(true);
            }
        }
    }
}
