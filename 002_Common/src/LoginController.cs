/*
 * Drives the login screen: it fetches the server list, builds one button per server and keeps the
 * chosen server in PlayerPrefs, then logs in as a guest, through Facebook or with stored
 * credentials. Guest and Facebook first create an account, whose returned account and password are
 * saved and then used by the same Login step as direct login. A successful login hands the session
 * to NetManager and downloads settings, audio, stage bundles and, for some players, guide images
 * while one progress bar climbs through fixed bands. Download failures are counted from LoadEvent
 * callbacks registered in AwakeStage, and that count decides whether the scene changes.
 */
using Common.Data;
using Common.Players;
using Common.Settings;
using Engine;
using Engine.Datas;
using Engine.Facebook;
using Facebook;
using Engine.Loader;
using Engine.Message;
using Engine.Net;
using Engine.Settings;
using Engine.Stage;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;

public class LoginController : BaseStage
{
    /// <summary>
    /// 中央管理器
    /// </summary>
	[Comment("中央管理器", CommentType.Info)]
    public GameObject MainCanvas;

    /// <summary>
    /// 要實例的伺服器按鈕
    /// </summary>
	[Comment("要實例的伺服器按鈕", CommentType.Info)]
    public GameObject ServerBtnSource;

    /// <summary>
    /// 選擇伺服器選單
    /// </summary>
	[Comment("選擇伺服器選單", CommentType.Info)]
    public GameObject EnterServerMenu;

    /// <summary>
    /// 伺服器鈕
    /// </summary>
	[Comment("伺服器鈕", CommentType.Info)]
    public GameObject ServerBtn;

    /// <summary>
    /// 訪客登入鈕
    /// </summary>
	[Comment("訪客登入鈕", CommentType.Info)]
    public GrayButtonWithChildren GuestLoginBtn;

    /// <summary>
    /// FB登入鈕
    /// </summary>
	[Comment("FB登入鈕", CommentType.Info)]
    public GrayButtonWithChildren FBLoginBtn;

    /// <summary>
    /// 同意遊戲使用條款勾勾
    /// </summary>
	[Comment("同意遊戲使用條款勾勾", CommentType.Info)]
    public Toggle UIRule;

    /// <summary>
    /// 直接登入鈕
    /// </summary>
	[Comment("直接登入鈕", CommentType.Info)]
    public Button DirectLoginBtn;

    /// <summary>
    /// 版本號
    /// </summary>
	[Comment("版本號", CommentType.Info)]
    public Text VersionNumber;

    // ---------

    /// <summary>
    /// LoginServerBtns
    /// </summary>
    private IList<LoginServerBtn> _loginServerBtns;

    /// <summary>
    /// Selected server id kept in PlayerPrefs; it reads -1 when nothing has been saved, which
    /// InitialServerBtn replaces with the newest server.
    /// </summary>
    private int ServerId
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerPrefsName.Server, -1);
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefsName.Server, value);
        }
    }

    // 資料下載失敗筆數
    private int _downloadFailCount;

    // 第一次進遊戲需下載數量
    private int _loadingCount;

	#region Debug

	/// <summary>
	/// 測試用登入按鈕實例
	/// </summary>
	[Comment("測試用登入按鈕實例", CommentType.Warning)]
	public GameObject LoginBtnSource;
    /// <summary>
    /// 測試用按鈕
    /// </summary>
    [Comment("測試用按鈕", CommentType.Warning)]
    public GameObject DebugBtn;
    /// <summary>
    /// 測試用登入介面
    /// </summary>
    [Comment("測試用登入介面", CommentType.Warning)]
    public GameObject LoginMessage;
    #endregion Debug

    /// <summary>
    /// Creates the shared MainCanvas only when no object with that name exists, and renames the
    /// copy so later visits find it and skip this block; the stage is bound to SID.LoginController
    /// only in that case, while the background music starts either way.
    /// </summary>
    private void Awake()
    {
        if (!GameObject.Find("MainCanvas"))
        {
            GameObject gameObject = Instantiate(MainCanvas) as GameObject;
            gameObject.transform.name = "MainCanvas";
            gameObject.transform.localPosition = new Vector3(0, 0, -1.0f);
            gameObject.transform.localScale = Vector3.one;
            StageManager.BindStage(SID.LoginController, this);
        }
        //BGM
        AudioManagerEx.PlayForPath("music/pk.mp3", AudioKind.MUSIC);
    }

    /// <summary>
    /// Shows the debug button in debug builds, then starts fetching the server list.
    /// </summary>
    void Start()
    {
        if (Config.DEBUG)
        {
            DebugBtn.SetActive(true);
        }
        StartGame().StartCoroutine();
    }

    public override void AwakeStage()
    {
        VersionNumber.text = "v" + Config.Version;

        EnterServerMenu.SetActive(false);

        // OnLoadEvent feeds the download progress and failure count during OnLoginResult; EndStage
        // removes it again.
        LoadEvent.AddCallback(OnLoadEvent);

        // InitialServerBtn and SelectServer fill and read this list, so it must exist before the
        // server list arrives.
        _loginServerBtns = new List<LoginServerBtn>();
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        MainControl.LogScreen(SID.LoginController.ToString());
        // Hides the shared loading page once this stage is shown.
        MainControl.Instance.HideLoadPage().StartCoroutine();
        yield break;
    }

    public override void EndStage()
    {
        LoadEvent.RemoveCallback(OnLoadEvent);
    }

    public override IEnumerator HideStage()
    {
        yield break;
    }

    /// <summary>
    /// 初始化伺服器列表
    /// </summary>
    /// <param name="serverId"></param>
    private void InitialServerBtn(int serverId)
    {
        // Buttons go into the scroll content; if that path is not found, nothing is built and no
        // server is selected.
        RectTransform rectTransform = ServerBtn.transform.ExBindComponent<RectTransform>("ServerMenu/ScrollPanel/content");
        if (rectTransform != null)
        {
            IList<int> serverIDs = SBSettings.ServerList.GetServerIDs();
            for (int i = 0; i < serverIDs.Count; ++i)
            {
                GameObject serverBtn = rectTransform.gameObject.ExAddChild(ServerBtnSource);
                // Rows sit 90 units apart, starting 50 below the top: i = 0 at -50, i = 1 at -140,
                // i = 2 at -230, and a content height of count × 90 lets the scroll panel span
                // them.
                serverBtn.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -50 + -90  * i);
                LoginServerBtn loginServerBtn = serverBtn.GetComponent<LoginServerBtn>();
                loginServerBtn.Initial(serverIDs[i]);
                _loginServerBtns.Add(loginServerBtn);
            }
            rectTransform.sizeDelta = new Vector2(0, serverIDs.Count * 90);
            // With no saved choice (-1), the list's newest server id is preselected.
            if (serverId == -1)
                serverId = SBSettings.ServerList.GetNewServerId;
            SelectServer(serverId);
        }
    }

    #region Layout Message
    /// <summary>
    /// 進入登入Layout
    /// </summary>
    public void OnShowServerBtn()
    {
        GameObject obj = ServerBtn.transform.ExBindGameObject("ServerMenu");
        // Toggles the server menu open or closed.
        obj.SetActive(!obj.activeSelf);
    }

    /// <summary>
    /// 接收訊息: 選擇伺服器
    /// </summary>
    /// <param name="param"></param>
    public void OnSendSelectServerMessage(object[] param)
    {
        // param[0] is the server id sent by LoginServerBtn.OnSendSelectServer through
        // SendMessageUpwards; the toggle that follows closes the menu the button was clicked in.
        SelectServer((int)param[0]);
        OnShowServerBtn();
    }
    #endregion Layout Message

    /// <summary>
    /// 選擇伺服器
    /// </summary>
    /// <param name="serverId"></param>
    public void SelectServer(int serverId)
    {
        // Marks the matching button as selected and clears the rest; isShow records whether the id
        // is in the list at all.
        bool isShow = false;
        for (int i = 0; i < _loginServerBtns.Count; ++i)
        {
            if (_loginServerBtns[i].ServerID == serverId)
            {
                _loginServerBtns[i].Show();
                isShow = true;
            }
            else
                _loginServerBtns[i].Hide();
        }
        // The enter menu and the account check run even for an unknown id, so the login button
        // layout is refreshed anyway.
        EnterServerMenu.SetActive(true);
        InitialAccount();
        // Only a listed id updates the label, enables the three login buttons and is saved; an id
        // missing from the list, such as a saved server no longer offered, leaves the buttons as
        // they were and keeps the old saved value.
        if (isShow)
        {
            Text text = ServerBtn.transform.ExBindComponent<Text>("Text");
            text.text = SBSettings.ServerList[serverId].Title;
            // 啟用登入按鈕
            GuestLoginBtn.EnableButton = true;
            FBLoginBtn.EnableButton = true;
            DirectLoginBtn.interactable = true;
            ServerId = serverId;
        }
    }

    /// <summary>
    /// 初始化玩家帳號
    /// </summary>
    /// <returns></returns>
    private bool InitialAccount()
    {
        // With no stored account or password, the login strings are loaded and the guest and
        // Facebook buttons appear once they arrive; false marks this path.
        if (StringExtension.ExIsNullOrEmpty(Datas.LoginData.Account) || StringExtension.ExIsNullOrEmpty(Datas.LoginData.Password))
        {
            LoadLoginString().StartCoroutine();
            return false;
        }

        // A stored account means only direct login is offered, with the server button moved to sit
        // beside it.
        GuestLoginBtn.gameObject.SetActive(false);
        FBLoginBtn.gameObject.SetActive(false);
        DirectLoginBtn.gameObject.SetActive(true);
        ServerBtn.transform.localPosition = new Vector3(-250, -296, 0.0f);
        return true;
    }

    private IEnumerator StartGame()
    {
        // The ball mask covers the screen while the server settings load.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return SBSettings.LoadServerSetting();
        NetLoadMaskObj.Instance.HideMask();
        // 初始化伺服器列表
        if (SBSettings.ServerList.IsGetData)
        {
            InitialServerBtn(ServerId);
        }
        else  // 失敗 再次讀取
        {
            // On failure, confirming the message reruns this whole coroutine, so the player can
            // retry until the list loads.
            MessageData messageData = new MessageData(MID.MessageYes, "無法取得伺服器設定");
            messageData.AddCallback(MessageEventType.ENTER, (x) =>
            {
                StartGame().StartCoroutine();
            });
            MessageManager.AddMessage(messageData);
        }
    }
    #region 訪客登入
    /// <summary>
    /// 訪客登入
    /// </summary>
    public void OnLogin()
    {
        // The confirm text comes from LoginString, loaded by LoadLoginString; only ENTER goes on
        // to create a guest account.
        MessageData messageData = new MessageData(MID.MessageConfirmYesNo, SBSettings.LoginString[1].Msg);
        messageData.AddCallback(MessageEventType.ENTER, (x) =>
        {
            CreateAccountLoginProcess(LoginPlatform.Guest).StartCoroutine();
        });
        MessageManager.AddMessage(messageData);
    }
    #endregion 訪客登入

    #region FB登入
    /// <summary>
    /// FB登入
    /// </summary>
    public void OnLoginByFacebook()
    {
        CreateAccountLoginProcess(LoginPlatform.Facebook).StartCoroutine();
    }
    #endregion FB登入

    #region 直接登入
    /// <summary>
    /// 直接登入
    /// </summary>
    public void OnDirectLogin()
    {
        DirectLoginProcess().StartCoroutine();
    }
    #endregion 直接登入

    /// <summary>
    /// 創建新帳號或登入
    /// </summary>
    /// <param name="platform"></param>
    /// <returns></returns>
    private IEnumerator CreateAccountLoginProcess(LoginPlatform platform)
    {
        // Loader and network are pointed at the selected server's patch URL and gateway before any
        // request, so ServerId must name a listed server here.
        LoaderManager.Initialize(SBSettings.ServerList[ServerId].PatchUrl);
        NetManager.Initialize(SBSettings.ServerList[ServerId].ServerUrl + "/includes/tools/mobile_gateway.php", NetMode.Version1);

        switch (platform)
        {
            case LoginPlatform.Guest:
                CreateAccount(LoginPlatform.Guest).StartCoroutine();
                break;
            case LoginPlatform.Facebook:
                // Facebook login runs with these permissions and reports to OnLoginSuccessful,
                // which then creates the account with the access token.
                FacebookManager.ExLogin(OnLoginSuccessful, "public_profile,email,user_friends");
                break;
        }
        yield break;
    }

    /// <summary>
    /// 登入流程
    /// </summary>
    /// <returns></returns>
    private IEnumerator DirectLoginProcess()
    {
        LoaderManager.Initialize(SBSettings.ServerList[ServerId].PatchUrl);
        NetManager.Initialize(SBSettings.ServerList[ServerId].ServerUrl + "/includes/tools/mobile_gateway.php", NetMode.Version1);

        // Uses the credentials already stored in LoginData.
        yield return Login().StartCoroutine();
    }

    /// <summary>
    /// 取得帳號密碼
    /// </summary>
    /// <param name="platform"></param>
    /// <returns></returns>
    private IEnumerator CreateAccount(LoginPlatform platform, string token = "")
    {
        DebugEx.Log("SendRID0 : 創帳號 <" + ServerId + ">");

        // token is empty for guests and holds the Facebook access token for Facebook accounts.
        LoginRequest login = LoginRequest.Create(Config.Platform, platform, token);
        yield return NetManager.SendLoginRrequest(login, new NetMaskData(NetMaskType.TYPE_2, null));
        if (login == null)
        {
            DebugEx.LogError("SendRID0 is NULL");
            yield break;
        }
        // Status 0 with a result returns the new account in Result[0] and the password in
        // Result[1]; they are stored before Login reads them back from LoginData. Status 0 without
        // a result ends silently.
        if (login.Status == 0)
        {
            if (login.Result != null)
            {
                string account = login.Result[0].StringValue;
                string password = login.Result[1].StringValue;
                // 將密碼存在本機
                Datas.LoginData.SetLoginData(platform, account, password);
                yield return Login().StartCoroutine();
            }
        }
        else
        {
            // Any non-zero status shows this failure message and stops.
            MainControl.ShowNetErrorMsg("創帳號失敗");
        }
    }

    /// <summary>
    /// 登入
    /// </summary>
    /// <returns></returns>
    private IEnumerator Login()
    {
        DebugEx.Log("SendRID0 : 登入 <" + ServerId + ">");

        // The stored password goes through ExMd5Sum and is sent together with the client version
        // and platform.
        LoginRequest login = LoginRequest.Login(Datas.LoginData.Account, Datas.LoginData.Password.ExMd5Sum(), Config.Version, Config.Platform);
        yield return NetManager.SendLoginRrequest(login, new NetMaskData(NetMaskType.TYPE_2, null));
        if (login == null)
        {
            DebugEx.LogError("SendRID0 is NULL");
            yield break;
        }
        if (login.Status == 0)
        {
            if (login.Result != null)
            {
                yield return OnLoginResult(login.Result).StartCoroutine();
            }
        }
        else
        {
            string error = "登入失敗 : " + login.Status;
            // Status 11 drops the code from the message, 12 shows the update-client message
            // instead of an error, and any other code is appended, so status 7 shows "登入失敗 : 7".
            switch (login.Status)
            {
                case 11:
                    error = "登入失敗";
                    break;
                case 12:
                    CommonMessage.UpdateClientMsg();
                    yield break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 遊戲資料下載
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private IEnumerator OnLoginResult(Json result)
    {
        // 登入後判斷是否新手 0舊用戶 1新用戶
        if (result.ContainsKey("ssid"))
        {
            // An empty ssid is treated as a failed login, and nothing is loaded.
            string ssid = result["ssid"].StringValue;
            if (StringExtension.ExIsNullOrEmpty(ssid))
            {
                MainControl.ShowNetErrorMsg("登入失敗");
                yield break;
            }
            string session = result["session"].StringValue;
            int newbie = result["newbie"].IntValue;
            // From here on, requests use this ssid and session.
            NetManager.OnLoginSuccess(ssid, session);

            MainControl.Instance.SetLoadProgress(0);
            yield return MainControl.Instance.ShowLoadPage().StartCoroutine();

            // Both counters restart before the settings download, so OnLoadEvent counts only this
            // login's files.
            _loadingCount = 0;
            _downloadFailCount = 0;
            // 清除紀錄
            SettingsManager.ResetSetting();
            // Settings are cleared and reloaded, filling 0–70 of the bar through OnLoadEvent;
            // audio then fills 70–80, stage bundles 80–90 and guide images 90–100.
            yield return SettingsManager.LoadGameSettings();
            // 載入語音
            yield return LoadAudioData().StartCoroutine();
            yield return LoadGameData().StartCoroutine();
            // 新手下載 (第一次皆進遊戲需下載圖檔)
            if (newbie == 0)
            {
                // Guide player images are fetched only when newbie is 0; otherwise the bar jumps
                // from 90 to 100.
                yield return LoadFirstData().StartCoroutine();
            }
            MainControl.Instance.SetLoadProgress(100);
            // A short pause lets the full bar show before the scene changes.
            yield return new WaitForSeconds(0.2f);
            // Any failed download keeps the player here; the scene changes only when the failure
            // count is still zero.
            if (_downloadFailCount == 0)
            {
                // 新手
                if (newbie == 1)
                {
                    // newbie 1 loads the game data and opens the main menu, while any other value
                    // goes to the create stage.
                    yield return MainControl.Instance.LoadGameDatas().StartCoroutine();
                    StageManager.ChangeScene(SID.MainMenuController).StartCoroutine();
                }
                else
                {
                    StageManager.ChangeScene(SID.CreateController).StartCoroutine();
                }
            }
            else
            {
                MessageData messageData = new MessageData(MID.MessageYes, "設定檔讀取錯誤");
                messageData.AddCallback(MessageEventType.ENTER, (x) =>
                {
                    // Confirming the error only hides the loading page, leaving the login buttons
                    // usable for another try.
                    MainControl.Instance.HideLoadPage().StartCoroutine();
                });
                MessageManager.AddMessage(messageData);
            }
        }
        else
        {
            // A reply without ssid is only logged; the player stays on this screen with no
            // message.
            DebugEx.LogError("login回傳未包含ssid");
        }
    }

    /// <summary>
    /// 當有檔案下載時
    /// </summary>
    /// <param name="evt"></param>
    private void OnLoadEvent(LoadEvent evt)
    {
        // Each completed file raises the bar across 0–70 in proportion to the settings count plus
        // one for the audio pack.
        if (evt.EvtType.Equals(LoadEventType.EVENT_TYPE_LOAD_COMPLETE))
        {
            _loadingCount++;
            int settingNumber = SettingsManager.GetSettingNumber() + 1; // 1.語音打包
            if (_loadingCount <= settingNumber)
            {
                // With 9 settings, settingNumber is 10 and the fifth completion gives 5 / 10 × 70
                // = 35; completions beyond settingNumber leave the bar unchanged.
                int progress = (int)((float)_loadingCount / settingNumber * 70);
                DebugEx.Log(evt.FileName + " : " + progress + "/" + _loadingCount + "/" + settingNumber);
                MainControl.Instance.SetLoadProgress(progress);
            }
        }
        else if (evt.EvtType.Equals(LoadEventType.EVENT_TYPE_LOAD_FAIL))
        {
            // Failures are only counted here; OnLoginResult checks the total after all loading.
            _downloadFailCount += 1;
        }
    }

    private IEnumerator LoadAudioData()
    {
        int[] audioIds = new int[4] 
        {
            AudioID.BG,
            AudioID.Battle, 
            AudioID.Bgmusic2,
            AudioID.Bgmusic3
        };

        int i = 0;
        while (i < audioIds.Length)
        {
            // Each clip's bundle is fetched at version 1 from its path in SBSettings.Sound.
            yield return DatasManager.PreloadAssetBundle(SBSettings.Sound[audioIds[i]].Path, 1).StartCoroutine();
            // Four clips split the 70–80 band: after each one, progress truncates to 2, 5, 7 and
            // 10, so the bar reads 72, 75, 77 and 80.
            int progress = (int)((float)(i + 1) / audioIds.Length * 10);
            MainControl.Instance.SetLoadProgress(progress + 70);
            i++;
        }
    }

    /// <summary>
    /// 載入遊戲資料
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadGameData()
    {
        SID[] sids = new SID[6]
            {
                SID.SeasonController,
                SID.DoorController,
                SID.CorpsController,
                SID.BookController,
                SID.StationController,
                SID.EliteController
            };

        int i = 0;
        while (i < sids.Length)
        {
            // Each stage bundle is fetched under the name and version StageManager reports for it.
            yield return DatasManager.PreloadAssetBundle(StageManager.GetBundleName(sids[i]), StageManager.GetBundleVer(sids[i])).StartCoroutine();
            // Six stages split the 80–90 band; the first gives 1/6 × 10 = 1.67, truncated to 1, so
            // the bar reads 81.
            int progress = (int)((float)(i + 1) / sids.Length * 10);
            MainControl.Instance.SetLoadProgress(progress + 80);
            i++;
        }
    }

    /// <summary>
    /// 下載前次資料紀錄的玩家圖檔
    /// </summary>
    private IEnumerator LoadFirstData()
    {
        // An empty guide list skips the loop and leaves the bar at 90 until OnLoginResult sets
        // 100.
        int[] list = GuideController.GuidePlayersId;

        int i = 0;
        while (i < list.Length)
        {
            // Images load one player at a time, so the bar can advance after each.
            yield return PlayerBase.PreloadPlayerImage(StorageType.Not, new int[] { list[i] }).StartCoroutine();
            int progress = (int)((float)(i + 1) / list.Length * 10);
            MainControl.Instance.SetLoadProgress(progress + 90);
            i++;
        }
    }

    /// <summary>
    /// LoginResult
    /// </summary>
    /// <param name="isSuccess"></param>
    private void OnLoginSuccessful(bool isSuccess)
    {
        // Success continues with CreateAccount using the Facebook access token; on failure nothing
        // further starts.
        if (isSuccess)
        {
            DebugEx.Log(string.Format("Login was successful : \n[UserId: {0}]", FB.UserId));
            CreateAccount(LoginPlatform.Facebook, FB.AccessToken).StartCoroutine();
        }
        // The mask is hidden whether or not the login succeeded.
        NetLoadMaskObj.Instance.HideMask();
    }
    #region Debug Method
    public void OnEnterLoginMessage()
    {
        LoginMessage.SetActive(true);
    }

    public void OnCancelLoginMessage()
    {
        LoginMessage.SetActive(false);
    }

    /// <summary>
    /// 清除玩家帳號
    /// </summary>
    public void OnClearAccount()
    {
        Datas.LoginData.ClearAccount();
        // After clearing, InitialAccount re-evaluates which login buttons to show.
        InitialAccount();
    }

    /// <summary>
    /// 清除資源
    /// </summary>
    public void OnClearCache()
    {
        Caching.CleanCache();
    }

    /// <summary>
    /// 上述都清除
    /// </summary>
    public void OnClearAll()
    {
        // Deleting all PlayerPrefs also removes the saved server, so ServerId reads -1 afterwards.
        PlayerPrefs.DeleteAll();
        InitialAccount();
        Caching.CleanCache();
    }

    public void OnFBLogout()
    {
        FacebookManager.Logout();
    }

    public void IsLocation(bool isLocation)
    {
        DebugEx.Log("本地下載 : " + isLocation);
        // Sets the loader flag, which affects downloads made after this call.
        LoaderManager.IsLocation = isLocation;
    }

    public void IsLoadTxtSettings(bool isEnText)
    {
        DebugEx.Log("文字設定檔下載 : " + isEnText);
        // Sets the settings flag, which affects settings loaded after this call.
        SettingsManager.IsEnText = isEnText;
    }
    #endregion Debug Method

    /// <summary>
    /// 讀取登入需要文字
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadLoginString()
    {
        // The guest and Facebook buttons appear only after the strings load, since OnLogin reads
        // its confirm text from them.
        yield return SBSettings.LoadLoginString();

        GuestLoginBtn.gameObject.SetActive(true);
        FBLoginBtn.gameObject.SetActive(true);
        DirectLoginBtn.gameObject.SetActive(false);
        // Moves the server button to x -330, beside two buttons instead of the single direct
        // button at -250.
        ServerBtn.transform.localPosition = new Vector3(-330, -296, 0.0f);
    }
}
