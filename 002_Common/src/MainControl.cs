/*
 * Acts as a persistent controller that starts the game's engine subsystems, reacts to network
 * events, fades the loading page, and loads player data from the server. Awake publishes the
 * static Instance before anything else runs, so static helpers such as LogScreen and Logout can
 * reach the live object. Each Get/Ask coroutine sends one numbered request, waits for it, and
 * copies a successful result into the shared Datas stores. Failures go through ShowNetErrorMsg.
 * LoadGameDatas runs those coroutines in parallel. Only after all of them finish does it start the
 * chat connection and AppsFlyer, which read the user data they filled.
 */
using DG.Tweening;
using Engine;
using Engine.Audio;
using Engine.Datas;
using Engine.IAP;
using Engine.Message;
using Engine.Net;
using Engine.Resource;
using Engine.RPCManager;
using Engine.Settings;
using Engine.Stage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;
using Engine.Utility;

/// <summary>
/// Lives on a GameObject that survives scene loads, so it is the one place that handles net events
/// across every scene, including the scene change that Logout makes.
/// </summary>
public class MainControl : MonoBehaviour
{
    /// <summary>
    /// Scene references: FPS is turned on only in debug mode, while LoadBall and LoadProgress stay
    /// hidden until SetLoadProgress first reports a value.
    /// </summary>
    public GameObject FPS;
    public GameObject LoadBall;
    public Text LoadProgress;
    public CanvasGroup LoadPage;

    /// <summary>
    /// Used directly in Initial, but LogScreen checks it for null before use.
    /// </summary>
    public GoogleAnalyticsV3 GoogleAnalytics; // Analytics
    
    /// <summary>
    /// Starts as true and is read and written only through ScrollPageStatus.
    /// </summary>
    private bool _bScrollPageStatus= true;
    /// <summary>
    /// Static, so one observer is shared by all instances. ActivityEvent sets it, and
    /// ActivityReward hands out this same object for others to watch.
    /// </summary>
    private static ValueObserver<bool>          _activityReward     = new ValueObserver<bool>(false);
    
    public bool ScrollPageStatus
    {
        get { return _bScrollPageStatus; }
        set { _bScrollPageStatus = value; }
    }
    public ValueObserver<bool> ActivityReward
    {
        get { return _activityReward; }
    }	
    public bool ActivityPrize
    {
        get;
        set;
    }
    
    /// <summary>
    /// Set in Awake and never cleared here. LogScreen returns early while it is null, but Logout
    /// uses it without a check.
    /// </summary>
    public static MainControl Instance
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Assigning Instance before Initial means anything Initial starts can already reach this
    /// object.
    /// </summary>
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        Initial();
    }

    /// <summary>
    /// Initial works in this order: frame rate and sleep timeout from Config, debug tools, then the
    /// resource, settings, stage and data systems, messages, IAP, net callbacks, audio, tweening,
    /// and analytics. Music and sound volumes come from PlayerPrefs and default to 1 when unset.
    /// </summary>
    void Initial()
    {
        // 設定遊戲場景刷新頻率
        Application.targetFrameRate = Config.GameFps;
        // 設定裝置閒置多久後關閉螢幕的時間
        Screen.sleepTimeout = Config.SleepTimeOut;

        // 開發模式
        if (Config.DEBUG)
        {
            // The log reporter and its message receiver are enabled only when Config.DEBUG is
            // true.
            transform.ExBindComponent<Reporter>().enabled                    = true;
            transform.ExBindComponent<ReporterMessageReceiver>().enabled    = true;

            // 顯示FPS模塊
            FPS.SetActive(true);

            // The reporter's report button starts SendBug as a coroutine on this component.
            Reporter.Instance.OnCyrevioButtonClick = () =>
            {
                StartCoroutine(SendBug());
            };
        }

        // SBRresource 初始化
        SBResource.ExInitialize();

        // 遊戲設定 初始化
        SBSettings.ExInitialize();

        // SBStage 初始化
        SBStage.ExInitialize("Canvas", SID.MainMenuController);

        // Data 初始化
        Datas.ExInitialize();

        // Datas 初始化
        DatasManager.Initialize(Config.DataStorageSize);

        // Message 初始化
        MessageManager.Initialize(gameObject);

        // IAP 初始化
        IAPManager.Initialize(false);

        // Net 系統事件註冊
        NetBaseEvent<NetConnectEvent>.AddCallback(OnNetConnectEvent);
        // The three net callbacks are registered once here and are never removed in this file.
        NetBaseEvent<NetConnectErrorEvent>.AddCallback(OnNetConnectErrorEvent);
        // Generic Json system events go to OnNetSystemEvent, which opens the upgrade panel or
        // updates the activity flag.
        NetBaseEvent<Json>.AddCallback(OnNetSystemEvent);

        // Audio 初始化
        AudioManager.Initialize(gameObject, PlayerPrefs.GetFloat(PlayerPrefsName.Musice, 1f), PlayerPrefs.GetFloat(PlayerPrefsName.Sound, 1f));
        
        // DoTween 初始化
        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);

		// Google Analytics
		GoogleAnalytics.dryRun = false;

		// Tags hits with Config.Version, then DispatchHits sends whatever is queued.
		GoogleAnalytics.bundleVersion = Config.Version;

		GoogleAnalytics.DispatchHits();
    }

    /// <summary>
    /// Reports the log entry selected in the reporter. If no entry is selected, it only logs a
    /// warning.
    /// </summary>
    IEnumerator SendBug()
    {
        if (Reporter.Instance.selectedLog != null)
        {
            Reporter.Log log = Reporter.Instance.selectedLog;

            // Nickname and id stay empty unless UserData exists and holds non-empty values, so a
            // report can still be sent before login.
            string name = string.Empty;
            string id   = string.Empty;
            if (Datas.UserData != null)
            {
                if (!Datas.UserData.NickName.ExIsNullOrEmpty())
                {
                    name = Datas.UserData.NickName;
                }

                if (!Datas.UserData.Id.ExIsNullOrEmpty())
                {
                    id = Datas.UserData.Id;
                }
            }

            // The report text holds the player, id, log type, message and stack trace, each on its
            // own labelled line.
            string details = string.Format("[玩家] {0}\n[ ID ] {1}\n[類型] {2}\n[輸出] {3}\n[堆疊]\n{4}", name, id, log.logType.ToString(), log.condition, log.stacktrace);
            yield return BugReport.SendBug(BugReport.Project.SBM, name, id, "Reporter", log.condition, details);
            
            // BugReport's result is read only after the send has been awaited. An empty
            // LastSendError counts as success, and LastSuccessId is then logged.
            if (BugReport.LastSendError.ExIsNullOrEmpty())
            {
                Debug.Log(string.Format("[回報錯誤成功:{0}]\n{1}", BugReport.LastSuccessId, details));
            }
            else
            {
                Debug.LogWarning(string.Format("[回報錯誤失敗:{0}]\n{1}", BugReport.LastSendError, details));
            }
        }
        else
        {
            Debug.LogWarning("請先選擇一條記錄做回報!");
        }

        yield break;
    }

    /// <summary>
    /// 傳送畫面切換訊息到 GoogleAnalytics，若為發布模式底下則切記更新 GoogleAnalytics dryRun = false
    /// </summary>
    /// <param name="sceneName"></param>
    static public void LogScreen(string sceneName)
    {
        // Does nothing when there is no controller, the scene name is null or empty, or no
        // analytics component is assigned.
        if (Instance == null || sceneName.ExIsNullOrEmpty())
        {
            return;
        }

        if (Instance.GoogleAnalytics == null)
        {
            return;
        }

        Instance.GoogleAnalytics.LogScreen(sceneName);
    }

    /// <summary>
    /// 顯示載入畫面
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowLoadPage()
    {
        // Hides the ball and percentage first, so the page appears blank until SetLoadProgress is
        // called. It then fades the alpha to 1 with 15 passed as the second argument.
        LoadBall.SetActive(false);
        LoadProgress.gameObject.SetActive(false);

        LoadPage.gameObject.SetActive(true);

        yield return LoadPage.ExTweenAlpha(1f, 15);
    }

    /// <summary>
    /// 隱藏載入畫面
    /// </summary>
    /// <returns></returns>
    public IEnumerator HideLoadPage()
    {
        // Fades out before deactivating, so the fade stays visible. If the order were reversed,
        // the page would vanish at once.
        yield return LoadPage.ExTweenAlpha(0f, 15);

        LoadPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 設定載入進度
    /// </summary>
    /// <param name="progress"></param>
    public void SetLoadProgress(int progress)
    {
        // The first call after ShowLoadPage reveals the ball and the text. For example, a progress
        // of 42 shows "42 %".
        if (!LoadBall.activeInHierarchy)
        {
            LoadBall.SetActive(true);
            LoadProgress.gameObject.SetActive(true);
        }

        LoadProgress.text = progress.ToString() + " %";
    }

    /// <summary>
    /// 處理連線遗失事件
    /// </summary>
    /// <param name="data"></param>
    void OnNetConnectEvent(NetConnectEvent data)
    {
        // Only request timeouts are handled, by forcing a logout with an unstable-network message.
        // Other event types are ignored.
        switch (data.EvtType)
        {
            case NetConnectType.EVENT_TYPE_REQUEST_TIMEOUT:
                CommonMessage.LogoutForceMsg("網路狀態不穩");
                break;
        }
    }

    /// <summary>
    /// 處理連線異常事件
    /// </summary>
    /// <param name="data"></param>
    void OnNetConnectErrorEvent(NetConnectErrorEvent data)
    {
        switch (data.ErrType)
        {
            case NetConnectErrorType.ERROR_TYPE_REQUEST_STATUS:
            {
                // Only the request-status error type is handled. Param[0] is cast to int to choose
                // the message, and unmatched codes have their number included in the text.
                DebugEx.LogError("Net Error Evnet: ", Json.Parse(data));

                string message = string.Empty;
                switch ((int)data.Param[0])
                {
                    case 1:
                        message = "中斷連線 [1]";
                        break;
                    case 2:
                        message = "中斷連線 [2]";
                        break;
                    case 3:
                        message = "重覆登入";
                        break;
                    case 4:
                        message = "中斷連線 [4]";
                        break;
                    case 5:
                        // Code 5 shows the server-maintenance message and returns, so no forced
                        // logout follows.
                        CommonMessage.ServerMaintainMsg();
                        return;
                    case 6:
                        message = "中斷連線 [6]";
                        break;
                    default:
                        message = string.Format("未知的網路錯誤狀態 : {0}", (int)data.Param[0]);
                        break;
                }

                // Every other code ends in a forced logout carrying the chosen message. Code 3
                // means a duplicate login.
                CommonMessage.LogoutForceMsg(message);
            }
            break;
        }
    }

    /// <summary>
    /// 處理系統事件
    /// </summary>
    /// <param name="data"></param>
    void OnNetSystemEvent(Json data)
    {
        // A "level" key opens the upgrade panel with that value. Otherwise a non-empty "_event_"
        // list goes to ActivityEvent. Both cases are logged afterwards.
        if (data.ContainsKey("level"))
        {
            CoroutineEx.StartCoroutine(StageManager.AddStage(SID.UpgradePanel, data["level"]));
        }
        else if (data.ContainsKey("_event_"))
        {
            if(data["_event_"].Count > 0)
            {
                ActivityEvent(data["_event_"]);
            }
        }

        DebugEx.Log("Net System: ", data.ToString());
    }

    /// <summary>
    /// 处理活动通知事件
    /// </summary>
    /// <param name="sysEvent"></param>
    void ActivityEvent(Json sysEvent)
    {
        // Each entry is read as a pair: an id at index 0 and a value at index 1. Only id 76 is
        // acted on, and any nonzero value sets the flag to true. For example, [76,2] gives true
        // and [76,0] gives false. If the id repeats, the last entry wins.
        foreach(Json item in sysEvent)
        {
            if ((int)item[0] == 76)
            {
                _activityReward.Value = ((int)item[1] == 0)? false : true;
            }
        }

        DebugEx.Log("========= ActivityEvent  : ", sysEvent.ToString(), "===========");
    }

    /// <summary>
    /// 顯示網路錯誤訊息並返回登入場景
    /// </summary>
    /// <param name="error"></param>
    static public void ShowNetErrorMsg(string error)
    {
        // Logs the error and queues a single-button message. It does not change scenes itself.
        DebugEx.LogError(error);
        MessageManager.AddMessage(MID.MessageYes,error);
    }

    /// <summary>
    /// 登出並返回登入場景
    /// </summary>
    static public void OnLogout()
    {
        // Logout is static, so it runs through CoroutineEx rather than this component's
        // StartCoroutine.
        CoroutineEx.StartCoroutine(Logout());
    }

    /// <summary>
    /// 執行登出流程
    /// </summary>
    /// <returns></returns>
    static IEnumerator Logout()
    {
        // The load page is shown and the login scene loaded in sequence before the network logout
        // and data clearing. This way nothing on the outgoing screen reads the cleared data.
        yield return CoroutineEx.StartSerialRoutines(
            Instance.ShowLoadPage(),
            StageManager.ChangeScene(SID.LoginController)
        );

        // After that, the session is closed, settings are reset, the stage stack is emptied, and
        // stored data and build requests are cleared.
        NetManager.Logout();

        SettingsManager.ResetSetting();

        StageManager.ClearStageStack();

        Datas.ExClear();

        // 各項資料記錄清空
        DoorNewData.CleanData();
        AllBuildStatus.StopAllRequest();
    }

    /// <summary>
    /// 取得玩家資源
    /// </summary>
    public IEnumerator GetUserResources(params object[] message)
    {
        // Any arguments are passed straight to RID10Request. LoadGameDatas passes "_login".
        DebugEx.Log("SendRID10 : 取得玩家資源");

        RID10Request req = new RID10Request(message);

        yield return NetManager.Send(req);

        // A null result is only logged and no message is shown. The same pattern appears in every
        // request below.
        if (req.Result == null)
        {
            DebugEx.LogError("rid10 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid10回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            ResourceManager.AddResourceItemsFromServer(req.Result);
        }
        else
        {
            ShowNetErrorMsg("收到rid10錯誤回傳資料: status:" + req.Status + "data:" + req.Result);
        }
    }

    /// <summary>
    /// 取得玩家資料
    /// </summary>
    public IEnumerator GetUserData()
    {
        DebugEx.Log("SendRID56 : 開始要求玩家資本資料");

        RID56Request req = new RID56Request();

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid56 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid56回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // Status 0 fills UserData. For other statuses, only 11 gets a specific text and the
            // rest pass an empty string to ShowNetErrorMsg.
            Datas.UserData.SetData(req.Result);
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "資料庫查無玩家資料";
                    break;
            }

            ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 取得玩家資料
    /// </summary>
    public IEnumerator GetPlayerData()
    {
        DebugEx.Log("SendRID51 : 開始要求所有球員資料");

        RID51Request req = new RID51Request();

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid51 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid51回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // Fills PlayerData. Status 11 means no card data and 12 means the card data failed to
            // parse.
            Datas.PlayerData.SetData(req.Result);
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "資料庫查無玩家卡片資料";
                    break;
                case 12:
                    error = "玩家卡片資料解析有誤";
                    break;
            }

            ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 顯示訪問球隊情報
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetPlayerInfo(string a_id)
    {
        DebugEx.Log("SendRID324 : 觀看玩家球隊情報");

        RID324Request req = new RID324Request(a_id);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid324 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid324回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // On success, the result is handed to a new PlayerInfoPanel stage, not stored in
            // Datas.
            CoroutineEx.StartCoroutine(StageManager.AddStage(SID.PlayerInfoPanel, req.Result));
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "該玩家資料有誤";
                    break;
            }

            ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 取得世界征復資料
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetWarData()
    {
        DebugEx.Log("SendRID190 : 開始要求要求制霸天下資料");

        RID190Request req = new RID190Request();

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid190 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid190回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            Datas.WarData.SetData(req.Result);
        }
        else
        {
            // Any failure shows the raw status number as the message.
            string error = req.Status.ToString();
            ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 取得商店道具資料
    /// </summary>
    /// <param name="itemIds"></param>
    /// <param name="items"></param>
    /// <returns></returns>
    public IEnumerator GetItemsInfo(IList<int> itemIds, IList<StoreItem> items)
    {
        // An empty id list returns at once without sending a request.
        if (itemIds.Count == 0)
        {
            yield break;
        }

        DebugEx.Log("SendRID100 : 查詢商店道具狀態");

        RID100Request req = new RID100Request(itemIds);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid100 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid100回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // Each key in the result becomes one StoreItem appended to the caller's list. For
            // example, keys "101" and "205" add items with ids 101 and 205.
            var ids = req.Result.Keys;
            for (int i = 0; i < ids.Length; i++)
            {
                StoreItem item = new StoreItem(Convert.ToInt32(ids[i]));
                item.SetData(req.Result[ids[i]]);             
                items.Add(item);
            }
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "列表有誤";
                    break;
            }

            ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 購買道具
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public IEnumerator BuyItem(StoreItem item)
    {
        DebugEx.Log("SendRID101 : 購買道具");

        RID101Request req = new RID101Request(item.Id);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid101 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid101回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // The returned "item" map must contain the bought id, otherwise an
            // IndexOutOfRangeException is thrown.
            if (!req.Result["item"].ContainsKey(item.Id))
            {
                throw new IndexOutOfRangeException("回傳不一致的道具ID");
            }
            item.SetData(req.Result["item"][item.Id]);

            // Builds a two-element array from the first "pay" entry and the first "get" entry,
            // then hands it to the resource store.
            Json resource = new Json();
            resource.IsArray = true;
            resource[0] = req.Result["pay"][0];
            resource[1] = req.Result["get"][0];

            SBResource.ExAddResourceItemsFromServer(resource, true);
        }
        else
        {
            // Status 15 shows settings string 16133 with the item name substituted and returns
            // without an error message.
            if (req.Status == 15) // 資料庫該道具狀態已非上架，則更新道具資料並顯示提醒訊息
            {
                MessageManager.AddMessage(MID.MessageYes, string.Format(SBSettings.String[16133].Msg.ExCombineString(item.Name, item.Name)));
                yield break;
            }

            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "購買商品有誤";
                    break;
                case 12:
                    error = "已達當日購買上限，無法購買";
                    break;
                case 13:
                    error = "時效商品時效未過，無法購買";
                    break;
                case 14:
                    error = "錢不夠";
                    break;
            }

            ShowNetErrorMsg(error);
        }
    }

    public IEnumerator LoadGameDatas()
    {
        // All nine requests run in parallel, and every one must finish before the steps below run.
        yield return CoroutineEx.StartParallelRoutines(
            GetUserData(),
            GetUserResources("_login"),
            GetPlayerData(),
            GetWarData(),
            GetPVPOwnData(),
            GetPVPListingData(),
            AskRewardTip(),
            AskLgoinReward(),
            AskGallaryData()
        );

        AllBuildStatus.RequestAllBuildsInfos();

        SettingPanel.Initialize();

        RPCConnect();

        // Comes last because it reads UserData.Id and LoginDay, which GetUserData fills.
        AppsFlyerInitialize();
    }

    void AppsFlyerInitialize()
    {
        AppsFlyer.setCurrencyCode("NTD");
        AppsFlyer.setCustomerUserID(Datas.UserData.Id);

        // Tracks the login day only for days up to 7. For example, day 3 sends "3", while day 8
        // sends nothing.
        if(Datas.UserData.LoginDay <= 7)
        {
            AppsFlyer.trackEvent("LoginDay", Datas.UserData.LoginDay.ToString());
        }
    }

    public IEnumerator AskLgoinReward()
    {
        // This coroutine and the Ask/PVP ones below do nothing when there is no server connection.
        if (!NetManager.IsConnectToServer())
            yield break;

        RID391Request req = new RID391Request();
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.Log("rid391 is NULL，沒有處理");
            yield break;
        }

        if (req.Status == 0)
        {
            // In "month", indexes 0 and 1 are the time data and index 2 equal to 1 means the
            // reward can be claimed. "serial" equal to 1 marks an unbroken login streak, and a
            // reward is set only when "get" is present.
            Datas.LoginRewardData.SetTimeData((int)req.Result["month"][0], (int)req.Result["month"][1]);
            Datas.LoginRewardData.SetCanGet( (int)req.Result["month"][2] == 1);
            Datas.LoginRewardData.SetIsKeepLogin((int)req.Result["serial"] == 1);
            if (req.Result["get"] != null)
                Datas.LoginRewardData.SetReward(ResourceManager.GetResoureItemsFromServer(req.Result["get"]));
        }
        else
        {
            DebugEx.Log("rid391 Status = " + req.Status);
            // Any nonzero status resets the time data to -1, -1 and clears both flags.
            Datas.LoginRewardData.SetTimeData(-1, -1);
            Datas.LoginRewardData.SetCanGet(false);
            Datas.LoginRewardData.SetIsKeepLogin(false);
        }
    }

    public IEnumerator AskGallaryData()
    {
        if (!NetManager.IsConnectToServer())
            yield break;

        RID371Request req = new RID371Request();
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.Log("rid371 is NULL，沒有處理");
            yield break;
        }

        // Only status 11 is treated as an error. Any other status goes on to read "collection".
        if (req.Status == 11)
        {
            ShowNetErrorMsg("沒有收集冊資料");
            yield break;
        }
        Datas.BookData.SetData(req.Result["collection"]);
    }

    private IEnumerator GetPVPOwnData()
    {
        if (!NetManager.IsConnectToServer())
            yield break;

            DebugEx.Log("SendRID53 : 獲取名單");
            RID53Request req = new RID53Request();

            yield return NetManager.Send(req);

            if (req.Result == null)
            {
                DebugEx.LogError("rid53 is NULL");
                yield break;
            }

            DebugEx.Log("收到rid53回傳資料: status:", req.Status, "data:", req.Result.ToString());

            // The status is not checked. The "person" part of the result is passed on as it is.
            Json ownInfo = req.Result["person"];

            Datas.PvpData.SetOwnStruct(ownInfo);

        yield break;
    }


    private IEnumerator GetPVPListingData()
    {
        if (!NetManager.IsConnectToServer())
            yield break;

        // Skips the request when a list is already held and ShouldUpdateListing is false.
        if (Datas.PvpData.HasPlayerList && !Datas.PvpData.ShouldUpdateListing())
        {
            yield break;
        }

        DebugEx.Log("SendRID57 獲取侵略名單");
        RID57Request req = new RID57Request();

        // Sent with a TYPE_1 mask whose color is fully transparent, (0, 0, 0, 0).
        yield return
            NetManager.Send(
                req,
                new NetMaskData(
                    NetMaskType.TYPE_1, 
                    ColorEx.GetColorFromRGB(0, 0, 0, 0)
                )
            );

        if (req.Result == null)
        {
            DebugEx.LogError("rid57 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid57回傳資料 status:", req.Status, "data:", req.Result.ToString());

        // Stores the listing, then sorts it for the page index currently held in PvpData.
        Datas.PvpData.PVPListingFromServer(req.Result);
        Datas.PvpData.SortListingItem(Datas.PvpData.PageIdx);
        yield break;
    }

    public IEnumerator AskRewardTip()
    {
        if (!NetManager.IsConnectToServer())
            yield break;

        RID143Request req = new RID143Request();
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.Log("rid143 is NULL，沒有處理");
            yield break;
        }

        // Each flag becomes true only when its value equals 1.
        Datas.PvpData.YesterdayRanklist.HasReward.Value = req.Result["rank"].IntValue == 1;
        Datas.PvpData.RewardListData.HasReward.Value = req.Result["20_combo"].IntValue == 1;
    }

    /// <summary>
    /// 連線到聊天伺服器
    /// </summary>
    public void RPCConnect()
    {
        // Attaches the connect and disconnect handlers each time this runs. The chat address and
        // port come from the server list entry whose index is saved in PlayerPrefs.
        RPCManager.OnConnectEvent += new System.Action(OnConnect);
        RPCManager.OnDisconnectEvent += OnDisconnect;

        int idx = PlayerPrefs.GetInt(PlayerPrefsName.Server, -1);

        RPCManager.Connect(SBSettings.ServerList[idx].CahtIp, SBSettings.ServerList[idx].CahtPort, OnLogin);
    }

    /// <summary>
    /// 當連線時底層會回調的方法
    /// </summary>
    private void OnConnect()
    {
        DebugEx.Log("OnConnect..");
    }
    /// <summary>
    /// 當斷線時底層會回調的方法
    /// </summary>
    private void OnDisconnect() 
    {
        DebugEx.Log("OnDisconnect..");
    }

    /// <summary>
    /// 當登入遊戲伺服器自動呼叫此方法登入聊天伺服器
    /// </summary>
    private void OnLogin()
    {
        DebugEx.Log("OnLogin..");
        // Logs into chat with the player's nickname, which GetUserData must already have loaded.
        RPCSender.Login(Datas.UserData.NickName);
    }
}
