/*
 * Animates the end-of-game result screen. Show records whether to type the screen out and
 * activates the object. OnEnable then clears every panel, takes the current score data and starts
 * TypeData. TypeData plays the result sound and fills in the team names, captain images and
 * win/lose flags. It then writes the inning scores, the R/H/E totals, the deciding pitchers and
 * the home-run hitters one cell at a time. With typing on, each step waits TypeSpeed seconds; with
 * it off, the whole screen fills within one frame. OnDisable stops the routine and drops the
 * cached data, so the next activation starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using Battle.Datas;

using Common.Settings.Tables;
using Common.Players;
using static Common.Data.Datas;
using static Common.Data.BattleDatas;
using Common.Players.Enums;
using Common.Settings;

using HeavyDutyInspector;

using Engine.Datas;
using Engine.Audio;
using Engine.Utility;
using System;

public class BattleResultController : MonoBehaviour {

    #region Structs

    [System.Serializable]
    public class InfoData {
        [Comment("隊長頭像", CommentType.Info)]
        public RawImage ImgCaptain;
        [Comment("隊名", CommentType.Info)]
        public Text[] TxTeamNames;
        [Comment("局分(1-12局)", CommentType.Info)]
        public Text[] TxScores;
        [Comment("RHE分數", CommentType.Info)]
        public Text[] TxRHE;

        public void Reset() {
            ImgCaptain.texture = null;
            TxTeamNames.ForEach(t => {
                t.text = string.Empty;
            });
            TxScores.ForEach(t => {
                t.text = string.Empty;
            });
            TxRHE.ForEach(t => {
                t.text = string.Empty;
            });
        }
    }

    [System.Serializable]
    public class FlagData {
        [Comment("玩家隊伍獲勝", CommentType.Info)]
        public GameObject MeWinFlag;
        [Comment("玩家隊伍失敗", CommentType.Info)]
        public GameObject MeLoseFlag;
        [Comment("客場隊伍獲勝", CommentType.Info)]
        public GameObject AwayWinFlag;
        [Comment("主場隊伍獲勝", CommentType.Info)]
        public GameObject HomeWinFlag;

        public void Reset() {
            this.MeWinFlag.gameObject.SetActive(false);
            this.MeLoseFlag.gameObject.SetActive(false);
            this.AwayWinFlag.gameObject.SetActive(false);
            this.HomeWinFlag.gameObject.SetActive(false);
        }
    }

    [System.Serializable]
    public class IconName {
        public GameObject HomeIcon;
        public GameObject AwayIcon;
        public Text TxName;

        public void Reset() {
            this.TxName.text = string.Empty;
            this.HomeIcon.SetActive(false);
            this.AwayIcon.SetActive(false);
        }
    }
    #endregion

    #region Const

    /// <summary>
    /// Name colours for the away and home sides, used on the pitcher and home-run lines.
    /// </summary>
    private static readonly Color AWAY_COLOR = ColorEx.GetColorFromRGB(19, 151, 215);
    private static readonly Color HOME_COLOR = ColorEx.GetColorFromRGB(255, 156, 30);

    #endregion

    #region Inspector

    [Comment("客隊資訊", CommentType.Info)]
    public InfoData Away;

    [Comment("主隊資訊", CommentType.Info)]
    public InfoData Home;


    [Comment("勝利/失敗旗標", CommentType.Info)]
    public FlagData Flag;

    [Comment("勝利投手", CommentType.Info)]
    public IconName WinPitcher;

    [Comment("敗戰投手", CommentType.Info)]
    public IconName LosePitcher;

    [Comment("救援投手", CommentType.Info)]
    public IconName SavePitcher;

    [Comment("客隊全壘打", CommentType.Info)]
    public IconName AwayHomeRun;

    [Comment("主隊全壘打", CommentType.Info)]
    public IconName HomeHomeRun;

    [Comment("結算音效(玩家觀點獲勝音效)", CommentType.Info)]
    public AudioClip WinSound;

    [Comment("玩家觀點失敗音效", CommentType.Info)]
    public AudioClip LoseSound;

    [Comment("球員記錄", CommentType.Info)]
    public BattlePlayerRecord PlayerRecord;

    /// <summary>
    /// Delay between typed steps. It is read only in OnEnable, so a change takes effect at the next
    /// activation.
    /// </summary>
    [Range(0.01f, 1)]
    [Comment("打字速度", CommentType.Info)]
    public float TypeSpeed = 0.15f;

    #endregion

    #region Property

    ScoreStruct _scoreData;
    /// <summary>
    /// Built once per activation and yielded for every pause in TypeData.
    /// </summary>
    WaitForSeconds _wait;

    /// <summary>
    /// Set by Show before activation; TypeData reads it from its first loop onward.
    /// </summary>
    bool _typing;

    /// <summary>
    /// Passes the shared player record data to the record panel, which fills its rows once a tab
    /// calls RefreshPage.
    /// </summary>
    public void ShowPlayerRecord() {
        PlayerRecord.Show(BattleDatas.PlayerRecord);
    }

    #endregion

    #region Callback
    /// <summary>
    /// Stops TypeData if the object is destroyed mid-animation.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines();
    }

    void OnEnable() {
        //init ui

        this.Away.Reset();
        this.Home.Reset();

        this.Flag.Reset();

        this.WinPitcher.Reset();
        this.LosePitcher.Reset();
        this.SavePitcher.Reset();
        this.AwayHomeRun.Reset();
        this.HomeHomeRun.Reset();

        //init data
        _scoreData = BattleDatas.ScoreData;

        _wait = new WaitForSeconds(TypeSpeed);

        StartCoroutine(TypeData());
    }

    void OnDisable() {
        StopAllCoroutines();
        _scoreData = null;
        _wait = null;
    }

    /// <summary>
    /// _typing must be set before SetActive, because activation runs OnEnable and TypeData reads
    /// the flag before its first pause. If the object is already active, OnEnable does not run
    /// again and the screen is not replayed.
    /// </summary>
    public void Show(bool typing) {
        _typing = typing;
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    private IEnumerator TypeData() {
        // The lose sound plays only when the player's team took part and lost. Games without the
        // player's team use the win sound.
        var sound = _scoreData.HasWhoJoin ? (_scoreData.IsWhoWin ? this.WinSound : this.LoseSound) : this.WinSound;
        AudioManager.Play(sound, AudioKind.SOUND);
        
        //隊伍名稱
        this.Away.TxTeamNames.ForEach(t => t.text = _scoreData.AwayName);
        this.Home.TxTeamNames.ForEach(t => t.text = _scoreData.HomeName);

        //隊長
        var awayCaptain = new PlayerBase(_scoreData.AwayCaptain);
        awayCaptain.AddPlayerImage(PlayerImageSize.BIG, this.Away.ImgCaptain);

        var homeCaptain = new PlayerBase(_scoreData.HomeCaptain);
        homeCaptain.AddPlayerImage(PlayerImageSize.BIG, this.Home.ImgCaptain);

        //勝利/失敗旗標
        this.Flag.MeWinFlag.gameObject.SetActive(_scoreData.HasWhoJoin && _scoreData.IsWhoWin);
        this.Flag.MeLoseFlag.gameObject.SetActive(_scoreData.HasWhoJoin && !_scoreData.IsWhoWin);
        this.Flag.AwayWinFlag.gameObject.SetActive(!_scoreData.HasWhoJoin && _scoreData.IsAwayWin);
        this.Flag.HomeWinFlag.gameObject.SetActive(!_scoreData.HasWhoJoin && _scoreData.IsHomeWin);

        //逐局比分
        for (int i = 0; i < this.Away.TxScores.Length; i++) {

            if (_typing) {
                yield return _wait;
            }
            AudioManagerEx.Play(AudioID.DaDa);
            this.Away.TxScores[i].text = _scoreData.AwayScore[i].StringValue;

            if (_typing) {
                yield return _wait;
            }
            AudioManagerEx.Play(AudioID.DaDa);
            this.Home.TxScores[i].text = _scoreData.HomeScore[i].StringValue;
        }

        // Same alternation for the R/H/E totals.
        for (int i = 0; i < this.Away.TxRHE.Length; i++) {
            if (_typing) {
                yield return _wait;
            }
            AudioManagerEx.Play(AudioID.DaDa);
            this.Away.TxRHE[i].text = _scoreData.AwayRHE[i].StringValue;

            if (_typing) {
                yield return _wait;
            }
            AudioManagerEx.Play(AudioID.DaDa);
            this.Home.TxRHE[i].text = _scoreData.HomeRHE[i].StringValue;
        }

        if (_typing) {
            yield return _wait;
        }

        //勝L
        if (_scoreData.WinPitcherId > 0) {
            AudioManagerEx.Play(AudioID.DaDa);
            this.WinPitcher.HomeIcon.SetActive(_scoreData.IsHomeWin);
            this.WinPitcher.AwayIcon.SetActive(_scoreData.IsAwayWin);
            this.WinPitcher.TxName.color = _scoreData.IsHomeWin ? HOME_COLOR : AWAY_COLOR;
            this.WinPitcher.TxName.text = GetPlayerName(_scoreData.WinPitcherId);
        }

        if (_typing) {
            yield return _wait;
        }

        //敗P
        if (_scoreData.LosePitcherId > 0) {
            AudioManagerEx.Play(AudioID.DaDa);
            // The losing pitcher belongs to the other side, so the icon and colour are swapped: an
            // away win shows the home icon in the home colour.
            this.LosePitcher.HomeIcon.SetActive(_scoreData.IsAwayWin);
            this.LosePitcher.AwayIcon.SetActive(_scoreData.IsHomeWin);
            this.LosePitcher.TxName.color = _scoreData.IsAwayWin ? HOME_COLOR : AWAY_COLOR;
            this.LosePitcher.TxName.text = GetPlayerName(_scoreData.LosePitcherId);
        }

        if (_typing) {
            yield return _wait;
        }

        //救P
        if (_scoreData.SavePitcherId > 0) {
            AudioManagerEx.Play(AudioID.DaDa);
            this.SavePitcher.HomeIcon.SetActive(_scoreData.IsHomeWin);
            this.SavePitcher.AwayIcon.SetActive(_scoreData.IsAwayWin);
            this.SavePitcher.TxName.color = _scoreData.IsHomeWin ? HOME_COLOR : AWAY_COLOR;
            this.SavePitcher.TxName.text = GetPlayerName(_scoreData.SavePitcherId);
        }

        //客場全壘打
        if (_scoreData.AwayHomerunOrder.Count > 0) {

            AwayHomeRun.AwayIcon.SetActive(true);
            AwayHomeRun.TxName.color = AWAY_COLOR;

            foreach (var id in _scoreData.AwayHomerunOrder) {
                if (_typing) {
                    yield return _wait;
                }

                if (string.IsNullOrEmpty(AwayHomeRun.TxName.text)) {
                    AudioManagerEx.Play(AudioID.DaDa);
                    AwayHomeRun.TxName.text = GetPlayerName(id.IntValue);
                } else {
                    AudioManagerEx.Play(AudioID.DaDa);
                    AwayHomeRun.TxName.text += "、" + GetPlayerName(id.IntValue);
                }
            }
        }

        //主場全壘打
        if (_scoreData.HomeHomerunOrder.Count > 0) {

            HomeHomeRun.HomeIcon.SetActive(true);
            HomeHomeRun.TxName.color = HOME_COLOR;

            foreach (var id in _scoreData.HomeHomerunOrder) {
                if (_typing) {
                    yield return _wait;
                }

                if (string.IsNullOrEmpty(HomeHomeRun.TxName.text)) {
                    AudioManagerEx.Play(AudioID.DaDa);
                    HomeHomeRun.TxName.text = GetPlayerName(id.IntValue);
                } else {
                    AudioManagerEx.Play(AudioID.DaDa);
                    HomeHomeRun.TxName.text += "、" + GetPlayerName(id.IntValue);
                }
            }
        }
    }

    /// <summary>
    /// Builds a PlayerBase from the id only to read its name.
    /// </summary>
    string GetPlayerName(int id) {
        var p = new PlayerBase(id);
        return p.Name;
    }
    #endregion
}
