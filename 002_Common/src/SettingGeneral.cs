/*
 * Drives the general settings tab. Each time the object is enabled it copies the current sound,
 * music, quick-settlement and notification flags from AudioManagerEx and the static SettingPanel
 * properties into the toggle buttons. The toggle handlers write the new values straight back, so
 * the stored values are the only state and the buttons only show them. Facebook binding runs in
 * two stages: OnFbLogin logs in through FacebookManager when needed, then BindFBAccount sends the
 * access token to the server, saves the returned login data and runs initFbBinding again to
 * refresh the description and button.
 */
using Cyrevio.UI;
using Common.Settings;
using Engine;
using Engine.Facebook;
using Facebook;
using Engine.Message;
using Engine.Net;
using Engine.Utility;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingGeneral : MonoBehaviour
{
    [Comment("音效按鈕")]
    public TabButton SoundButton;
    [Comment("音樂按鈕")]
    public TabButton MusicButton;
    [Comment("快速結算按鈕")]
    public TabButton QuickBattleButton;
    [Comment("快速結算鎖")]
    public GameObject QuickBattleLockFlag;
    [Comment("快速結算文字")]
    public Text QuickBattleLabel;

    [Comment("能量全滿通知按鈕")]
    public TabButton EnableFullEnergyNotifyButton;
    [Comment("季賽結束通知按鈕")]
    public TabButton EnableSeasonEndNotifyButton;
    [Comment("12點溫泉通知按鈕")]
    public TabButton EnableHotSpring12RewardNotifyButton;
    [Comment("18點溫泉通知按鈕")]
    public TabButton EnableHotSpring18RewardNotifyButton;
    [Comment("FB綁定按鈕")]
    public Button FbBindingButton;
    [Comment("FB綁定描述")]
    public GameObject FBBindingDescription;

    /// <summary>
    /// Reading the values on every enable, rather than once, keeps the tab in step with values
    /// changed while it was hidden, for example SettingPanel.Initialize resetting quick settlement.
    /// </summary>
    private void OnEnable()
    {
        SoundButton.IsOn = AudioManagerEx.IsOpenSound;
        MusicButton.IsOn = AudioManagerEx.IsOpenMusic;

        initQuickBattleSetting();
        initNotifySettings();
        initFbBinding();
    }

    /// <summary>
    /// Each notification toggle takes its stored flag and its caption text from SBSettings.String;
    /// the four pairs are independent, so their order does not matter.
    /// </summary>
    private void initNotifySettings()
    {
        EnableFullEnergyNotifyButton.IsOn = SettingPanel.EnableFullEnergyNotify;
        EnableFullEnergyNotifyButton.GetComponentInChildren<Text>().text = SBSettings.String[16800].Msg;


        EnableSeasonEndNotifyButton.IsOn = SettingPanel.EnableSeasonEndNotify;
        EnableSeasonEndNotifyButton.GetComponentInChildren<Text>().text = SBSettings.String[16801].Msg;


        EnableHotSpring12RewardNotifyButton.IsOn = SettingPanel.EnableHotSpring12RewardNotify;
        EnableHotSpring12RewardNotifyButton.GetComponentInChildren<Text>().text = SBSettings.String[16802].Msg;


        EnableHotSpring18RewardNotifyButton.IsOn = SettingPanel.EnableHotSpring18RewardNotify;
        EnableHotSpring18RewardNotifyButton.GetComponentInChildren<Text>().text = SBSettings.String[16803].Msg;
    }

    /// <summary>
    /// Quick settlement is offered only once AskQuickBattle is set. Until then the toggle is
    /// hidden, the lock marker shows, the label uses the locked text, and the stored QuickBattle
    /// value is not read.
    /// </summary>
    private void initQuickBattleSetting()
    {
        if (!SettingPanel.AskQuickBattle)
        {
            QuickBattleButton.gameObject.SetActive(false);
            QuickBattleLockFlag.SetActive(true);
            QuickBattleLabel.text = SBSettings.String[1222].Msg;
            return;
        }

        QuickBattleButton.gameObject.SetActive(true);
        QuickBattleLockFlag.SetActive(false);
        QuickBattleButton.IsOn = SettingPanel.QuickBattle;
        QuickBattleLabel.text = SBSettings.String[1221].Msg;
    }

    /// <summary>
    /// There are three display cases: not logged in shows the unbound text; logged in with a known
    /// player name shows the bound text combined with that name; logged in without a name asks the
    /// Graph API and fills the text later in the callback. The button caption and interactable
    /// state are set at once in every case.
    /// </summary>
    private void initFbBinding()
    {
        if (FacebookManager.IsLogin)
        {
            if (string.IsNullOrEmpty(FacebookManager.Player.Name))
            {
                // This Graph API path asks only for the name field of the current user, and the
                // reply JSON is then read for a "name" key.
                string fbUrl = "me?fields=name";
                FacebookManager.API(fbUrl, Facebook.HttpMethod.GET, delegate(FBResult obj)
                {
                    DebugEx.Log("FB name result = " + obj.Text);

                    Json result = Json.Parse(obj.Text);

                    // If parsing gives null or there is no name, the description keeps its
                    // previous text and no message is shown.
                    if (result != null && result["name"] != null)
                    {
                        FBBindingDescription.GetComponent<Text>().text = SBSettings.String[200010].Msg.ExCombineString(result["name"].StringValue);
                    }
                });
            }
            else
            {
                FBBindingDescription.GetComponent<Text>().text = SBSettings.String[200010].Msg.ExCombineString(FacebookManager.Player.Name);
            }
        }
        else
        {
            FBBindingDescription.GetComponent<Text>().text = SBSettings.String[200003].Msg;
        }
        FbBindingButton.GetComponentInChildren<Text>().text = FacebookManager.IsLogin ? SBSettings.String[200002].Msg : SBSettings.String[200001].Msg;
        // The button can be pressed only while not logged in; after a successful bind,
        // initFbBinding runs again and this turns it off.
        FbBindingButton.interactable = !FacebookManager.IsLogin;
    }

    /// <summary>
    /// 按下特效音樂
    /// </summary>
    /// <param name="isOpen">和開啟狀態</param>
    public void OnSound(bool isOpen)
    {
        DebugEx.Log("OnSound " + isOpen);
        AudioManagerEx.IsOpenSound = isOpen;
    }

    /// <summary>
    /// 快速戰鬥
    /// </summary>
    /// <param name="isOpen"></param>
    public void OnQuickBattle(bool isOpen)
    {
        SettingPanel.QuickBattle = isOpen;
    }

    /// <summary>
    /// 12點溫泉通知
    /// </summary>
    /// <param name="isOpen"></param>
    public void OnEnableHotSpring12RewardNotify(bool isOpen)
    {
        SettingPanel.EnableHotSpring12RewardNotify = isOpen;
    }

    /// <summary>
    /// 18點溫泉通知
    /// </summary>
    /// <param name="isOpen"></param>
    public void OnEnableHotSpring18RewardNotify(bool isOpen)
    {
        SettingPanel.EnableHotSpring18RewardNotify = isOpen;
    }

    /// <summary>
    /// 能量全滿通知
    /// </summary>
    /// <param name="isOpen"></param>
    public void OnEnableFullEnergyNotify(bool isOpen)
    {
        SettingPanel.EnableFullEnergyNotify = isOpen;
    }

    /// <summary>
    /// 季賽結束通知
    /// </summary>
    /// <param name="isOpen"></param>
    public void OnEnableSeasonEndNotify(bool isOpen)
    {
        SettingPanel.EnableSeasonEndNotify = isOpen;
    }

    /// <summary>
    /// 按下音樂
    /// </summary>
    /// <param name="isOpen">和開啟狀態</param>
    public void OnMusic(bool isOpen)
    {
        DebugEx.Log("OnMusic " + isOpen);
        AudioManagerEx.IsOpenMusic = isOpen;
    }

    /// <summary>
    /// When not logged in, binding waits for the login callback; when already logged in, it goes
    /// straight to the server bind.
    /// </summary>
    public void OnFbLogin()
    {
        if (!FacebookManager.IsLogin)
        {
            FacebookManager.ExLogin(OnFbLoginSuccessful, "public_profile,email,user_friends");
            return;
        }
        CoroutineEx.StartCoroutine(BindFBAccount());
    }

    /// <summary>
    /// A failed login does nothing further: no message is shown and the button stays as it was.
    /// </summary>
    void OnFbLoginSuccessful(bool isSuccess)
    {
        if (isSuccess)
        {
            DebugEx.Log(string.Format("Login was successful : \n[UserId: {0}]", FB.UserId));
            CoroutineEx.StartCoroutine(BindFBAccount());
        }
    }
    
    /// <summary>
    /// This coroutine sends the Facebook access token to the server. A nonzero status picks a
    /// message id (11, 12 and 13 have their own, any other status falls back to 200009), queues it
    /// and stops. On success the result is stored as Facebook login data, a success message is
    /// queued, mail status is requested again and the binding display is refreshed.
    /// </summary>
    IEnumerator BindFBAccount()
    {
        RID21Request req = new RID21Request(FB.AccessToken);
        yield return NetManager.Send(req);

        int stringId = 0;
        if (req.Status != 0)
        {
            switch (req.Status)
            {
                case 11: // 	FACEBOOK連線失敗 
                    stringId = 200006;
                    break;
                case 12: // 自己使用過其他登入方式
                    stringId = 200007;
                    break;
                case 13: // 綁定過FB但非此FB帳號
                    stringId = 200008;
                    break;
                default:
                    stringId = 200009;
                    break;                    
            }
            MessageData data = new MessageData(MID.MessageYes, SBSettings.String[stringId].Msg);
            MessageManager.AddMessage(data);
            yield break;
        }

        if (req.Result == null)
        {
            DebugEx.Log("rid 21 is null");
            yield break;
        }
        // The result is switched to array mode before it is read by position; elements 0 and 1 are
        // passed to SetLoginData in that order.
        req.Result.IsArray = true;
        Common.Data.Datas.LoginData.SetLoginData(LoginPlatform.Facebook, req.Result[0].StringValue, req.Result[1].StringValue);

        stringId = 200005;
        MessageData data1 = new MessageData(MID.MessageYes, SBSettings.String[stringId].Msg);
        MessageManager.AddMessage(data1);
        AllBuildStatus.RequestSingleRequest(UpdateBuildStatusType.MAIL);
        initFbBinding();
    }
}
