/*
 * Shows the player's own invite code and invite count, lets the player enter a friend's code, and
 * claims invite rewards. Enabling the panel hides the content and asks the server for the invite
 * state; only a status 0 reply fills the fields and shows the content. The shared
 * AllBuildStatus.SettingsInviteReward flag drives the claim button through a listener that is
 * added on enable and removed on disable. InviteRewardData wraps one entry of the
 * SBSettings.InviteReward table together with the current invite count.
 */
using static Common.Data.Datas;
using Common.Settings;
using Engine;
using Engine.Facebook;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定資訊 ; 邀請碼系統
/// </summary>
public class SettingInvite : MonoBehaviour
{
    [Comment("邀請內容")]
    public GameObject Content;

    [Comment("我的邀請碼")]
    public Text UIMyInviteNum;
    [Comment("我的邀請人數")]
    public Text UIMyInvitePeople;
    [Comment("我的邀請人數數字")]
    public Text UIMyInvitePeopleNum;
    [Comment("已輸入完成提示")]
    public Text UIFinishTip;

    [Comment("輸入邀請碼")]
    public GameObject UIFriendInvite;
    [Comment("輸入邀請碼提示")]
    public GameObject UIFriendInviteTip;
    [Comment("輸入好友的邀請碼")]
    public InputField UIFriendInviteNum;

    [Comment("領取獎勵")]
    public GameObject UIReceive;
    [Comment("送出邀請碼")]
    public Button UISendNum;

    private void OnEnable()
    {
        UpdateInviteState();
        UIFinishTip.text = SBSettings.String[5600].Msg;

        // The listener is keyed by this component, so OnDisable removes only this panel's
        // listeners; the flag value shows or hides the reward claim button.
        AllBuildStatus.SettingsInviteReward.AddListener(this, x => 
        {
            UIReceive.SetActive(x);
        });
    }

    private void OnDisable()
    {
        AllBuildStatus.SettingsInviteReward.RemoveAllListeners(this);
    }

    public void UpdateInviteState()
    {
        // The content stays hidden until the server reply fills it, and it stays hidden if the
        // reply is null or has a nonzero status.
        Content.SetActive(false);
        CoroutineEx.StartCoroutine(GetInviteData());
    }

    public void ResetInviteData(string code, bool canInput, int allPeople)
    {
        UIMyInviteNum.text = code;
        UIMyInvitePeopleNum.text = allPeople.ToString();
        UIMyInvitePeople.text = SBSettings.String[5608].Msg;
        UpdateCanInput(canInput);
        UpdateInviteTip();
    }

    private void UpdateCanInput(bool canInput)
    {
        // Only one state is visible at a time: the finished tip when input is no longer allowed,
        // or the input container, input field and send button when it is.
        UIFinishTip.gameObject.SetActive(!canInput);

        UIFriendInvite.gameObject.SetActive(canInput);
        UIFriendInviteNum.gameObject.SetActive(canInput);
        UISendNum.gameObject.SetActive(canInput);
    }


    public void OnSendGetEnterInviteRewardMessage()
    {
        DebugEx.Log("邀請碼輸入 : " + UIFriendInviteNum.text);
        CoroutineEx.StartCoroutine(SendInvite(UIFriendInviteNum.text));
    }

    public void CheckInput()
    {
        // While typing, the tip is updated only if it is already shown, so it hides as soon as
        // text appears; EndInput shows it again if the field ends up empty.
        if (UIFriendInviteTip.activeInHierarchy)
            UpdateInviteTip();
    }

    public void EndInput()
    {
        UpdateInviteTip();
    }

    private void UpdateInviteTip()
    {
        UIFriendInviteTip.SetActive(UIFriendInviteNum.text == string.Empty);
    }

    /// <summary>
    /// The reply fields used are "code" (string), "people" (int) and "input" (bool, whether a
    /// friend's code can still be entered).
    /// </summary>
    public IEnumerator GetInviteData()
    {
        DebugEx.Log("SendRID721 : 邀請碼狀態");
        RID721Request req = new RID721Request();
        yield return NetManager.Send(req);

        if(req.Result == null)
        {
            DebugEx.LogError("rid721 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid721回傳資料: " + "status:" +  req.Status + "data:" + req.Result.ToString());
        if (req.Status == 0)
        {
            string code = req.Result["code"].StringValue;
            int allPeople = req.Result["people"].IntValue;
            bool canInput = req.Result["input"].BoolValue;

            ResetInviteData(code, canInput, allPeople);

            Content.SetActive(true);
        }
        else
        {
            MainControl.ShowNetErrorMsg("Fail");
        }
    }

    /// <summary>
    /// On success the invite state is reloaded from the server, a message is shown, input is closed
    /// at once without waiting for the reload, and mail status is requested again. Statuses 11, 12
    /// and 13 each map to their own message text.
    /// </summary>
    public IEnumerator SendInvite(string invite)
    {
        DebugEx.Log("SendRID723 : 送邀請碼");
        RID723Request req = new RID723Request(invite);
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid723 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid723回傳資料: " + "status:" + req.Status + "data:" + req.Result.ToString());
        if (req.Status == 0)
        {
            UpdateInviteState();
            MessageManager.YesMessage(SBSettings.String[5607].Msg);
            UpdateCanInput(false);
            AllBuildStatus.RequestSingleRequest(UpdateBuildStatusType.MAIL);
        }
        else 
        {
            string error = string.Empty;
            switch(req.Status)
            {
                case 11: // 找不到邀請碼
                    error = SBSettings.String[5606].Msg;
                    break;
                case 12:
                    error = "不能邀請自己";
                    break;
                case 13:
                    error = "已使用過邀請碼";
                    break;
            }
            
            MessageManager.YesMessage(error);
        }
    }

    public void OnReceiveReward()
    {
        CoroutineEx.StartCoroutine(ReceiveReward());
    }

    /// <summary>
    /// This has no null check. The success message and the refresh of invite rewards and mail run
    /// only on status 0; any other status shows the error and stops.
    /// </summary>
    IEnumerator ReceiveReward()
    {
        var req = new RID722Request();
        yield return NetManager.Send(req);

        if (req.Status != 0)
        {
            MainControl.ShowNetErrorMsg("領取失敗");
            yield break;
        }
        MessageManager.YesMessage(SBSettings.String[5607].Msg);
        CoroutineEx.StartCoroutine(AllBuildStatus.RequestListsBuildsInfos(new UpdateBuildStatusType[]{UpdateBuildStatusType.UPDATE_INVITE_REWARD ,UpdateBuildStatusType.MAIL}));
    }
}


public class InviteRewardData
{
    /// <summary>
    /// IsCanReceive is fixed here: it is true only when the count already reaches the table's Need
    /// and first is true. For example, with Need 5, nowPeople 5 and first true it is true; with
    /// nowPeople 4 it is false.
    /// </summary>
    public InviteRewardData(int id, int nowPeople, bool first)
    {
        Id = id;
        NowPeople = nowPeople;
        IsCanReceive = IsAchieved && first;
    }

    public int Id { get; private set; }

    public bool IsCanReceive { get; private set; }

    public bool IsAchieved
    {
        get
        {
            return NowPeople >= NeedPeople;
        }
    }

    public int NowPeople { get; private set; }

    /// <summary>
    /// The value is looked up in SBSettings.InviteReward by Id on each access rather than cached.
    /// </summary>
    public int NeedPeople
    {
        get
        {
            return SBSettings.InviteReward[Id].Need;
        }
    }

    /// <summary>
    /// The table's Tip is a format string. When ConditionType is 0 it receives only the needed
    /// count as {0}; otherwise Condition_1 is also passed as {1}.
    /// </summary>
    public string Tip
    {
        get
        {
            if (SBSettings.InviteReward[Id].ConditionType == 0)
                return string.Format(SBSettings.InviteReward[Id].Tip, NeedPeople);
            else
                return string.Format(SBSettings.InviteReward[Id].Tip, NeedPeople, SBSettings.InviteReward[Id].Condition_1);
        }
    }
}
