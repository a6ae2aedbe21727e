/*
 * Shows the match-up screen before a season or playoff game. It has a title and a countdown, and
 * for the player and the opponent their captain image, level, rank, record, win rate and home or
 * away flag. The status listener reacts to the InGame and Playoffs steps by calling SetUI, which
 * reads Step4Data or Step5Data, fills both sides and starts the countdown. Update feeds the
 * remaining seconds into a ValueObserver each frame. Once half of the time left at SetUI has
 * passed, the listener asks GamePage to switch pages; OnDisable drops both listeners.
 */
using static Common.Data.Datas;
using static Common.Data.SeasonData.GameData;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Engine.Settings;
using HeavyDutyInspector;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGameVSPage : BasePage
{
    /// <summary>
    /// Owner page that is asked to move on once the countdown passes its midpoint.
    /// </summary>
    public SeasonGame GamePage;

    [ComplexHeader("抬頭", Style.Box), Background(ColorEnum.Black)]
    public TitleData Title;

    [ComplexHeader("玩家", Style.Box), Background(ColorEnum.Black)]
    public PlayerData Me;

    [ComplexHeader("對手", Style.Box), Background(ColorEnum.Black)]
    public PlayerData Fighting;

    /// <summary>
    /// Half of the remaining seconds measured when SetUI ran; the countdown listener compares
    /// against it.
    /// </summary>
    private float _hideTime;

    /// <summary>
    /// Deadline on the realtimeSinceStartup clock, copied from the status UpdateTime.
    /// </summary>
    private float _endTime;
    private ValueObserver<float> _time = new ValueObserver<float>(0);

    //--------------------------------------------------
    // 內部class
    //--------------------------------------------------
    [Serializable]
    public class TitleData
    {
        [Comment("目前比賽抬頭")]
        public Text TxTitle;

        [Comment("目前比賽剩餘時間")]
        public Text TxTime;
    }

    [Serializable]
    public class PlayerData
    {
        [Comment("隊長圖")]
        public RawImage ImgPlayer;

        [Comment("功勳等級")]
        public Text TxExpLv;

        [Comment("功勳官階名稱")]
        public Text TxExpName;

        [Comment("對手名字")]
        public Text TxName;

        [Comment("對手等級")]
        public Text TxLv;

        [Comment("戰績")]
        public Text TxWinLoseCount;

        [Comment("勝率")]
        public Text TxWinRate;

        [Comment("主場旗標")]
        public GameObject HomeFlag;

        [Comment("客場旗標")]
        public GameObject AwayFlag;
    }

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        SeasonData.Game.Status
            .AddListener(this, (StatusData s) =>
            {
                switch (s.Step)
                {
                    case StatusStep.InGame:
                    case StatusStep.Playoffs:
                        SetUI(s);
                        break;
                }
            });
    }

    /// <summary>
    /// InGame statuses are read as Step4Data and Playoffs statuses as Step5Data; both supply Me,
    /// Fighting and UpdateTime.
    /// </summary>
    private void SetUI(StatusData step)
    {
        string titleName = string.Empty;
        GameInfoData meData = null;
        GameInfoData fightingData = null;

        if (step.Step == StatusStep.InGame)
        {
            Step4Data data = (Step4Data)step;
            meData = data.Me;
            fightingData = data.Fighting;

            _endTime = data.UpdateTime;

            titleName = "賽事進行中";
        }
        else
        {
            Step5Data data = (Step5Data)step;
            meData = data.Me;
            fightingData = data.Fighting;

            _endTime = data.UpdateTime;

            // GameType 1, 2 and 3 give the first-round, second-round and final titles; other
            // values leave the title empty.
            switch (data.GameType)
            {
                case 1:
                    titleName = "季後賽第一輪";
                    break;
                case 2:
                    titleName = "季後賽第二輪";
                    break;
                case 3:
                    titleName = "總決賽";
                    break;
            }
        }

        Me.TxName.text = meData.Team.Name;
        Me.TxLv.text = meData.Team.Level.ToString();
        Me.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(meData.WinCount, meData.LoseCount);
        // Win rate is wins over games played with three decimals, so 7 wins and 3 losses give
        // 0.700. With no games played the text is 0.000, avoiding a division by zero.
        Me.TxWinRate.text = (meData.WinCount + meData.LoseCount) > 0 ? ((float)meData.WinCount / (meData.WinCount + meData.LoseCount)).ToString("f3") : "0.000";

        PlayerBase meCaptain = new PlayerBase(meData.Team.Captain);
        meCaptain.AddPlayerImage(Common.Players.Enums.PlayerImageSize.GREAT, Me.ImgPlayer);

        int meExpLv = SBSettings.SeasonLevel.ExpToLv(meData.Team.Exp);
        string meExpName = SBSettings.SeasonLevel.ExpLvToName(meExpLv);
        // The label is configured string 17 followed by " Lv." and the level derived from the
        // team's exp.
        Me.TxExpLv.text = SBSettings.String[17].Msg + " Lv.{1}".ExCombineString(meExpLv);
        Me.TxExpName.text = meExpName.ToString();

        Fighting.TxName.text = fightingData.Team.Name;
        Fighting.TxLv.text = fightingData.Team.Level.ToString();
        Fighting.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(fightingData.WinCount, fightingData.LoseCount);
        Fighting.TxWinRate.text = (fightingData.WinCount + fightingData.LoseCount) > 0 ? ((float)fightingData.WinCount / (fightingData.WinCount + fightingData.LoseCount)).ToString("f3") : "0.000";

        PlayerBase fightingCaptain = new PlayerBase(fightingData.Team.Captain);
        fightingCaptain.AddPlayerImage(Common.Players.Enums.PlayerImageSize.GREAT, Fighting.ImgPlayer);

        int fightingExpLv = SBSettings.SeasonLevel.ExpToLv(fightingData.Team.Exp);
        string fightingExpName = SBSettings.SeasonLevel.ExpLvToName(fightingExpLv);
        Fighting.TxExpLv.text = SBSettings.String[17].Msg + " Lv.{1}".ExCombineString(fightingExpLv);
        Fighting.TxExpName.text = fightingExpName.ToString();

        // The player is home when the opponent is not, and each side shows exactly one of its two
        // flags.
        bool isHome = !fightingData.IsHome;
        Me.HomeFlag.SetActive(isHome);
        Me.AwayFlag.SetActive(!isHome);
        Fighting.HomeFlag.SetActive(!isHome);
        Fighting.AwayFlag.SetActive(isHome);

        Title.TxTitle.text = titleName;

        _time.Value = _endTime - Time.realtimeSinceStartup;
        // Example: 60 seconds left when SetUI runs gives a threshold of 30, so the page switch is
        // requested once fewer than 30 remain.
        _hideTime = _time.Value / 2f;
        _time.AddListener(this, (float v) =>
        {
            // 時間到
            Title.TxTime.text = v > 0 ? ((int)v).ExFormatTimeMMSS() : 0.ExFormatTimeMMSS();
            // Runs on each countdown update, so the request repeats while the value stays below
            // the threshold and this listener remains.
            if (v < this._hideTime)
                GamePage.GoBattleOrPlayoffPage();
        });
    }

    private void Update()
    {
        // Pushes the new remaining time each frame so the title countdown and the midpoint check
        // stay current.
        _time.Value = _endTime - Time.realtimeSinceStartup;
    }

    private void OnDisable()
    {
        _time.RemoveAllListeners(this);
        SeasonData.Game.Status.RemoveAllListeners(this);
    }
}
