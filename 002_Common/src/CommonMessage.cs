/*
 * Static helpers that react to common situations by opening a store screen or queueing a dialog.
 * Dialogs are built as MessageData of a MID type, get callbacks on ENTER (Yes) or CANCEL (No), and
 * are queued with MessageManager.AddMessage. Store screens are coroutines started through
 * CoroutineEx, because this static class has no MonoBehaviour to run them on. The logout paths may
 * call NetManager.Logout before the dialog appears, while MainControl.OnLogout waits for the Yes
 * press.
 */
using System;
using HeavyDutyInspector;
using Common.Settings;
using Common.Players;
using Common.Players.Enums;
using Engine.Message;
using Engine.Utility;

//使用這個class 會解除譯文， 請勿在這邊寫訊息
public static class CommonMessage
{
    #region 視窗屬性 - 呼叫訊息

    public static void NotEnoughGold()
    {
        // A gold shortage opens the in-app purchase menu instead of showing a dialog.
        CoroutineEx.StartCoroutine(InAppPurchaseMenu.Show());
    }

    /// <summary>
    /// This and the next three methods open the simple market filtered to the store type that
    /// restores the missing resource.
    /// </summary>
    public static void NotEnoughMoney()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.ADD_MONEY));
    }

    public static void NotEnoughStamina()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.RESTORE_STAMINA));
    }

    public static void NotEnoughSeal()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.RESTORE_SEAL));
    }

    public static void NotEnoughFood()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.RESTORE_FOOD));
    }

    /// <summary>
    /// The jade, war flag and elite token methods share the String[16038] template and differ only
    /// in which Basic entry's Name fills slot {0}. The dialog has only a Yes button and no
    /// callback.
    /// </summary>
    public static void NotEnoughJade1()
    {
        MessageManager.YesMessage(string.Format(SBSettings.String[16038].Msg, SBSettings.Basic[29].Name));
    }

    public static void NotEnoughJade2()
    {
        MessageManager.YesMessage(string.Format(SBSettings.String[16038].Msg, SBSettings.Basic[30].Name));
    }

    public static void NotEnoughJade3()
    {
        MessageManager.YesMessage(string.Format(SBSettings.String[16038].Msg, SBSettings.Basic[31].Name));
    }

    public static void NotEnoughJade4()
    {
        MessageManager.YesMessage(string.Format(SBSettings.String[16038].Msg, SBSettings.Basic[32].Name));
    }

    public static void NotEnoughWarFlag()
    {
        MessageManager.YesMessage(string.Format(SBSettings.String[16038].Msg, SBSettings.Basic[78].Name));
    }

    public static void NotEnoughEliteToken()
    {
        MessageManager.YesMessage(string.Format(SBSettings.String[16038].Msg, SBSettings.Basic[81].Name));
    }

    public static void NotEnoughPacketSpace()
    {
        // Unlike the other shortage messages, this queues a fixed message ID instead of building a
        // MessageData.
        MessageManager.AddMessage(MID.MessageNotEnoughPacketSpace, string.Format(SBSettings.String[216].Msg));
    }

    public static void LogoutForceMsg(string msg)
    {
        var result = new MessageData(MID.MessageYes, msg);
        // Logout runs at once, before the dialog appears, and OnLogout runs only on Yes. When not
        // connected, the same message is shown with no callback.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            Engine.Net.NetManager.Logout();
            result.AddCallback(MessageEventType.ENTER, x => { MainControl.OnLogout(); });
        }
        MessageManager.AddMessage(result);
    }

    public static void ServerMaintainMsg()
    {
        // When connected, log out and return on Yes. When not connected, show a Yes/No notice
        // whose Yes opens an external maintenance page in the browser.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            MessageData msg = new MessageData(MID.MessageYes, "系統維護中");
            Engine.Net.NetManager.Logout();
            msg.AddCallback(MessageEventType.ENTER, x => { MainControl.OnLogout(); });
            MessageManager.AddMessage(msg);
        }
        else
        {
            MessageData msg = new MessageData(MID.MessageYesNo, "系統維護中, 按確定取得詳細資訊");
            msg.AddCallback( MessageEventType.ENTER, x => UnityEngine.Application.OpenURL("http://www.game-studio.example/maintenance"));
            MessageManager.AddMessage(msg);
        }
    }

    public static void UpdateClientMsg()
    {
        MessageData msg = new MessageData(MID.MessageYesNo, "版本已更新，請前往下載最新版本。\n按下確定直接跳轉到商店下載");
        // Yes opens the store link from the server list settings; No only closes the dialog.
        msg.AddCallback(MessageEventType.ENTER, x => UnityEngine.Application.OpenURL(SBSettings.ServerList.StoreUrl));
        MessageManager.AddMessage(msg);
    }

    public static void LogoutMsg(string msg)
    {
        var result = new MessageData(MID.MessageYesNo, msg);
        // Unlike LogoutForceMsg, this does not call NetManager.Logout. Nothing happens until Yes,
        // which runs OnLogout and stops the game music.
        result.AddCallback(MessageEventType.ENTER, x => { MainControl.OnLogout(); AudioManagerEx.StopGameMusic(); });
        MessageManager.AddMessage(result);
    }

    #endregion


    #region Common傳出的CallBack事件
    static private Action<object[]> EnterCB;
    static private Action<object[]> CancelCB;
    static private Action<object[]> YesCB;
    static private Action<object[]> NoCB;
    static private Action<object[]> TransCB;
    #endregion

    public static void createOkUI(string msg, Action<object[]> callback = null)
    {
        var msgID = new MessageData(MID.MessageYes, msg);
        // A callback is attached only when it is non-null, so without one the dialog just closes.
        if (callback != null)
        {
            msgID.AddCallback(MessageEventType.ENTER, callback);
        }
        MessageManager.AddMessage(msgID);
    }

    public static void createYesNoUI(string msg, Action<object[]> yesCallback = null, Action<object[]> noCallback = null)
    {
        var msgID = new MessageData(MID.MessageYesNo, msg);
        if (yesCallback != null)
        {
            msgID.AddCallback(MessageEventType.ENTER, yesCallback);
        }
        // Yes maps to ENTER and No to CANCEL. A null handler is not attached, so that button only
        // closes the dialog.
        if (noCallback != null)
        {
            msgID.AddCallback(MessageEventType.CANCEL, noCallback);
        }
        MessageManager.AddMessage(msgID);
    }
}
