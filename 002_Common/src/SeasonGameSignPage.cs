/*
 * Fills the season sign-up page with the captain image, the total ability of the current lineup,
 * season exp progress and the current lineup number. On enable it sets the image and power once
 * and subscribes to the season exp value to redraw level, rank name and exp fraction. It also
 * registers a team-number callback and calls it once right away. OnDisable removes the exp
 * listener and the callback; GoTeamEditor opens the team editor.
 */
using static Common.Data.Datas;
using Common.Players;
using Common.Settings;
using Engine.Settings;
using HeavyDutyInspector;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGameSignPage : BasePage
{
    [Comment("隊長圖")]
    public RawImage ImgCaptain;

    [Comment("功勳")]
    public Text TxExp;

    [Comment("職階")]
    public Text TxExpName;

    [Comment("等級")]
    public Text TxExpLv;

    [Comment("戰力")]
    public Text TxPower;

    [Comment("編組數")]
    public Text TxTeamNum;

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        // Settings must be loaded to build the captain image; otherwise the image is left
        // unchanged.
        if (SettingsManager.IsLoaded)
        {
            PlayerBase captain = new PlayerBase(UserData.Captain);
            captain.AddPlayerImage(Common.Players.Enums.PlayerImageSize.GREAT, ImgCaptain);
        }

        TxPower.text = PlayerData.GetTotalPlayerDataByTeamID(PlayerData.CurrectTeamNum).TotalAbility.ToString();

        SeasonData.Base.Exp
            .AddListener(this, (int v) =>
            {
                // Without loaded settings the level, rank name and exp texts are not touched for
                // this value.
                if (SettingsManager.IsLoaded)
                {
                    int lv = Common.Settings.SBSettings.SeasonLevel.ExpToLv(v);
                    string lvName = Common.Settings.SBSettings.SeasonLevel.ExpLvToName(lv);
                    // NextExp supplies the denominator; if it returns 200 for 120 exp, the text
                    // reads 120 / 200.
                    int nextExp = Common.Settings.SBSettings.SeasonLevel.NextExp(v);

                    TxExp.text = "{1} / {2}".ExCombineString(v, nextExp);
                    // The label is configured string 17 followed by " Lv." and the computed level.
                    TxExpLv.text = SBSettings.String[17].Msg + " Lv.{1}".ExCombineString(lv);
                    TxExpName.text = lvName;
                }
            });

        PlayerData.PlayerEvent.AddCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_TEAM_NUM, this.OnUpdateTeamNum);
        // Called directly so the lineup label is set without waiting for a team-number event.
        OnUpdateTeamNum();
    }

    private void OnDisable()
    {
        SeasonData.Base.Exp.RemoveAllListeners(this);
        PlayerData.PlayerEvent.RemoveCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_TEAM_NUM, this.OnUpdateTeamNum);
    }

    /// <summary>
    /// The default argument lets this serve both as the event callback and as a plain call. The
    /// number is shown 1-based, so CurrectTeamNum 0 displays as lineup 1.
    /// </summary>
    private void OnUpdateTeamNum(object[] obj = null)
    {
        TxTeamNum.text = "陣容 {1}".ExCombineString(PlayerData.CurrectTeamNum + 1);
    }

    public void GoTeamEditor()
    {
        CoroutineEx.StartCoroutine(TeamEditorController.Show());
    }
}
