/*
 * Shows the hot spring reward state on the main menu and lets the player claim it. While
 * connected, OnEnable subscribes updateInfo to AllBuildStatus.HotSpringInfo and updateVipUI to the
 * VIP month user event, and OnDisable removes both using the same delegates. updateInfo copies
 * newly pushed data into AllBuildStatus fields. It also restarts the one-second countdown timer
 * keyed by HotSpringTarget and shows either the receive panel or the countdown panel.
 * GetHotSpringRewards asks for confirmation, and then requestHotSpring sends request 216, adds the
 * returned items and switches back to the countdown panel.
 */
using UnityEngine;
using System.Collections;
using Engine.Resource;
using Engine.Net;
using Engine.Message;
using Main;
using HeavyDutyInspector;
using Engine.Utility;

/// <summary>
/// 溫泉資訊
/// </summary>
public class HotSpringInfo : MonoBehaviour
{
    [Comment("領取元件", CommentType.Info)]
    public GameObject HotSpringReceive;
    [Comment("倒數元件", CommentType.Info)]
    public GameObject HotSpringNextTime;

    GameObject countTimeUI;
    UnityEngine.UI.Text timeShow;

    void Start()
    {
        // Sets the VIP or normal label once at start; later changes arrive through the VIP_MONTH
        // callback added in OnEnable.
        this.updateVipUI();
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// The params signature lets this method serve as the user event callback; its arguments are
    /// ignored.
    /// </summary>
    void updateVipUI(params object[] obj)
    {
        if(!Engine.Net.NetManager.IsConnectToServer())
            return;

        // Both labels are hidden first, so exactly one of them is active afterwards.
        HotSpringReceive.transform.FindChild("tx_vip").gameObject.SetActive(false);
        HotSpringReceive.transform.FindChild("tx_normal").gameObject.SetActive(false);

        if(Common.Data.Datas.UserData.vipMonth)
            HotSpringReceive.transform.FindChild("tx_vip").gameObject.SetActive(true);
        else
            HotSpringReceive.transform.FindChild("tx_normal").gameObject.SetActive(true);
    }

    void OnEnable()
    {
        if(!Engine.Net.NetManager.IsConnectToServer())
            return;

        AllBuildStatus.HotSpringInfo.AddListener(this, updateInfo);

        Common.Data.Datas.UserData.UserEvent.AddCallback(
            UpdateUserData.Event.UpdateUserDataType.VIP_MONTH,
            updateVipUI);
    }

    private void updateInfo(Json obj)
    {
        // Both panels are hidden first; when obj is null they stay hidden.
        this.clearDisplay();
        if(obj != null)
        {
            // HotSpringUpdate marks unread data and is cleared right away. Only the first call
            // after a push parses the payload and restarts the timer; later calls just redraw from
            // the stored AllBuildStatus values.
            if(AllBuildStatus.HotSpringUpdate)
            {
                AllBuildStatus.HotSpringUpdate = false;
                // The payload is read by position: for example, [true, 3600] sets HotSpringIsGet
                // to true and the countdown to 3600 seconds.
                obj.IsArray = true;
                AllBuildStatus.HotSpringIsGet = obj[0].BoolValue;
                AllBuildStatus.HotSpringCountTime = obj[1].IntValue;
                // Removing the old timer before starting a new one stops two timers from both
                // decrementing the same shared counter.
                TimerEx.RemoveTimer(AllBuildStatus.HotSpringTarget);
                doCountTime();
            }

            // 根據是否已領取選擇顯示內容
            if(!AllBuildStatus.HotSpringIsGet)
            {
                // HotSpringIsGet false means the reward is not yet available, so the countdown
                // panel is shown; true shows the receive panel.
                HotSpringNextTime.SetActive(true);
            }
            else
            {
                HotSpringReceive.SetActive(true);
            }
        }
    }

    private void doCountTime()
    {
        // Every second the shared counter drops by one and stops at 0. The label is looked up
        // again by its full scene path on each tick; if that path is not found nothing is drawn,
        // but the counter keeps running.
        TimerEx.OnTimer(AllBuildStatus.HotSpringTarget, 1f, _ =>
        {
            if(AllBuildStatus.HotSpringCountTime > 0)
                --AllBuildStatus.HotSpringCountTime;
            countTimeUI =  GameObject.Find("Canvas/MainMenuController/ScrollBackground/content/HotSpring/Reciprocal");
           if(countTimeUI != null)
           {
               timeShow = countTimeUI.transform.FindChild("tx_time").GetComponent<UnityEngine.UI.Text>();
               timeShow.text = AllBuildStatus.HotSpringCountTime.ExFormatTimeHHMMSS();
           } 
        });
    }


    public void GetHotSpringRewards()
    {
        // HotSpringIsGet false means nothing can be claimed yet, so only message 16158 is shown
        // and no request is sent.
        if(!AllBuildStatus.HotSpringIsGet)
        {
            CommonMessage.createOkUI(Common.Settings.SBSettings.String[16158].Msg);
            return;
        }

        // Players with a VIP month see confirmation text 16160; others see 16159.
        int msg = Common.Data.Datas.UserData.vipMonth ? 16160 : 16159;
        CommonMessage.createYesNoUI(Common.Settings.SBSettings.String[msg].Msg, _ =>
        {
            CoroutineEx.StartCoroutine(requestHotSpring());
        });

    }

    /// <summary>
    /// 領取熱海獎勵
    /// </summary>
    /// <returns></returns>
    private IEnumerator requestHotSpring()
    {
        RID216Request req = new RID216Request();
        // The request is sent with a TYPE_1 mask whose color is fully transparent.
        yield return NetManager.Send(req, new NetMaskData(NetMaskType.TYPE_1, ColorEx.GetColorFromRGB(0, 0, 0, 0)));
        // A null result is only logged; the player gets no message.
        if(req.Result == null)
        {
            DebugEx.LogError("rid216 is NULL");
            yield break;
        }

        if(req.Status != NetStatus.SUCCESS)
        {
            switch(req.Status)
            {
                // 時間未到
                case NetStatus.HOT_INTERVAL_TIME:
                    Engine.Message.MessageManager.YesMessage(Common.Settings.SBSettings.String[16161].Msg);
                    break;
                // 回傳成功是非預期錯誤字串分類
                case NetStatus.VIP_RESULT_HOTSPRING_REWARD:
                case NetStatus.VIP_RESULT_HOTSPRING_TIME:
                case NetStatus.VIP_RESULT_OTHER:
                    int[] errorMsgID = new int[]{16130, 16131, 16132 };
                    // The string is chosen by the status's offset from
                    // VIP_RESULT_HOTSPRING_REWARD, so the three statuses must be consecutive
                    // values in this order. For example, VIP_RESULT_HOTSPRING_TIME gives offset 1
                    // and string 16131.
                    MessageManager.AddMessage(MID.MessageYes, string.Format(Common.Settings.SBSettings.String[errorMsgID[req.Status-NetStatus.VIP_RESULT_HOTSPRING_REWARD]].Msg));
                    break;
                default:
                    Engine.Message.MessageManager.YesMessage(Common.Settings.SBSettings.String[16190].Msg);
                    break;
            }
        }
        else
        {
            // After a claim the countdown panel is shown again. HotSpringCountTime is not reset
            // here; it keeps counting from its stored value until updateInfo parses new data.
            AllBuildStatus.HotSpringIsGet = false;
            var items = SBResource.ExAddResourceItemsFromServer(req.Result);
            this.clearDisplay();
            HotSpringNextTime.SetActive(true);
        }
    }

    //清除資訊畫面
    private void clearDisplay()
    {
        HotSpringReceive.SetActive(false);
        HotSpringNextTime.SetActive(false);
    }

    void OnDisable()
    {
        if(!Engine.Net.NetManager.IsConnectToServer())
            return;

        AllBuildStatus.HotSpringInfo.RemoveListener(this, updateInfo);

        Common.Data.Datas.UserData.UserEvent.RemoveCallback(
            UpdateUserData.Event.UpdateUserDataType.VIP_MONTH,
            updateVipUI);
    }

}
