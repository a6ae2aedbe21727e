/*
 * Drives the main menu stage. On wake it binds its sub-stages. Each time it is shown it picks a
 * sub-page from the passed parameters or LastSceneQueue, hides the other sub-pages and, for most
 * targets, records the choice in LsetSceneFromMain through ChangeMainSubStage. RestoreStage reads
 * that record, and fromSid, to decide where to return when a later stage is popped. Opening the
 * plain main page also starts a pop-up chain that runs in order: activity, login reward, then a
 * Facebook bind prompt whose confirmation can lead to an account-binding request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using UnityEngine.UI;
using Engine.Stage;
using Engine.Utility;
using Facebook;

public class MainMenuController : BaseStage
{
    //! 最後要去哪裡
    public static List<SID> LastSceneQueue = new List<SID>();
    /// <summary>
    /// Static and never reset in this class. Once CheckPopUpMessage runs its whole chain, the
    /// Facebook bind check is skipped on every later main-page show.
    /// </summary>
    private static bool _shownAlready = false;
    /// <summary> 上一個要去的頁面 分MainMenu的子頁面跟外層給不同的數值 </summary>
    public static SID LsetSceneFromMain { get; private set; }
    [HeavyDutyInspector.Comment("廣播介面", HeavyDutyInspector.CommentType.Info)]
    public MainMovingBroadcastController BroadCastPanel;
    [HeavyDutyInspector.Comment("新手任務泡泡", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] GuidePopList;
    [HeavyDutyInspector.Comment("校場介面", HeavyDutyInspector.CommentType.Info)]
    public PVPPageController PVPPagePanel;
    [HeavyDutyInspector.Comment("制霸天下控制器", HeavyDutyInspector.CommentType.Info)]
    public WarController WarController;
    /// <summary>
    /// Parent object handed to StageManager.AddStage when GoDoor opens the door page;
    /// _bookControllerPoint is passed to BookController.Show in the same way.
    /// </summary>
    [HeavyDutyInspector.Comment("城門控制器位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject _doorControllerPoint;
    [HeavyDutyInspector.Comment("收集冊控制器位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject _bookControllerPoint;
    /// <summary>
    /// Wait flag for CheckFBBindMessage's loop. It is set false only while a bind prompt is posted,
    /// and set true by the prompt's cancel callback or by a failed bind in BindFBAccount.
    /// </summary>
    private bool _cancel;
    /// <summary>
    /// Pushes NONE and then sid onto the front of the queue. ShowStage removes one entry per
    /// non-guide show and ignores NONE, so the next show uses its own param and the one after opens
    /// sid. Example: with an empty queue, AddtoLastScene(WarController) gives [NONE,
    /// WarController]; the next show removes NONE, and the following one opens the war page.
    /// </summary>
    public static void AddtoLastScene(SID sid)
    {
        LastSceneQueue.Insert(0, SID.NONE);
        LastSceneQueue.Insert(1, sid);
    }
    /// <summary>
    /// MainMenu 的 Content 位置
    /// </summary>
    public Vector3 MainContentPosition
    {
        // AwakeStage restores this position from the login data and EndStage saves it back, so the
        // scroll offset carries over between visits.
        get
        {
            return transform.ExBindTransform("ScrollBackground/content").localPosition;
        }
        set
        {
            transform.ExBindTransform("ScrollBackground/content").localPosition = value;
        }
    }

    /// <summary>
    /// 改變MainMenu的子頁面 記得按下去時後要依照上下層關係來決定ChangeMainSubStage的位置
    /// </summary>
    public void ChangeMainSubStage(SID subSid)
    {
        // Recorded before the top bar is shown, so RestoreStage can route back to this sub-page
        // later.
        LsetSceneFromMain = subSid;
        CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.MainMenuTop, subSid));
        // Runs after MainMenuTop's show is started, so the guide controller's transform is
        // reordered after the top bar's.
        StageManager.GetStage(SID.GuideController).gameObject.transform.ExSetHighestOrder();
    }
    public override void AwakeStage()
    {
        // Sub-stages are registered here, before ShowStage can try to show any of them;
        // WarController is bound to the inspector-assigned instance.
        StageManager.BindStage(SID.MainMenuTop);
        StageManager.BindStage(SID.MainMenuCardEditor);
        StageManager.BindStage(SID.PVPPageController);
        StageManager.BindStage(SID.WarController, WarController);
        StageManager.BindStage(SID.GuideController);
        StageManager.BindStage(SID.StationController);

        MainContentPosition = Datas.LoginData.MainPosition;

        // Paired with rpcUnRegister in EndStage.
        rpcRegister();
        //剛進MainMenu先清除stack
        StageManager.ClearStageStack();
        LocalNotificationManager.Init();

        // Both handlers are removed again in EndStage, so the events stop referring to this stage
        // after it ends.
        ApplicationEx.OnAppPause += WhenAppPasue;
        ApplicationEx.OnAppRestore += WhenAppRestore;
    }
    private void WhenAppPasue()
    {
        Debug.Log("Main APP Pasue");
    }
    private void WhenAppRestore()
    {
        Debug.Log("Main APP Restore");
        // Build statuses are re-requested on resume only while a server connection exists.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            AllBuildStatus.RequestAllBuildsInfos();
        }
    }
    public static IEnumerator ClearLastScene()
    {
        // Empties the queue, so the next ShowStage uses only its param, or the main page when
        // param is null.
        LastSceneQueue.Clear();
        yield break;
    }
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // NONE falls to the default case and opens the main page.
        SID targetStage = SID.NONE;

        //外部直接叫出的資訊
        if (param != null)
        {
            // ShowTheme passes [sid, param]. param[0] is the target, and param[1] is the inner
            // argument used by the pack and guide cases.
            targetStage = (SID)(int)param[0];
        }

        // A guide request bypasses the queue and leaves it untouched. For any other target, even
        // one taken from param, a non-NONE queue head takes its place, and the head is removed in
        // either case.
        if (targetStage != SID.GuideController)
        {
            if (LastSceneQueue.Count > 0)
            {
                if (LastSceneQueue[0] != SID.NONE)
                {
                    targetStage = LastSceneQueue[0];
                }

                LastSceneQueue.RemoveAt(0);
            }
        }

        // Only the plain main page enables the pop-up chain; every sub-page target skips it.
        bool checkMainPopMsg = false;
        switch (targetStage)
        {
            case SID.WarController:
                yield return CoroutineEx.StartCoroutine(GoWar());
                break;
            case SID.DoorController:
                yield return CoroutineEx.StartCoroutine(GoDoor());
                break;
            case SID.PVPPageController:
                yield return CoroutineEx.StartCoroutine(GoPVP());
                break;
            case SID.RanklistController:
                yield return CoroutineEx.StartCoroutine(GoRanklist());
                break;
            case SID.MainMenuCardEditor:
                yield return CoroutineEx.StartCoroutine(GoCardEditor());
                break;
            case SID.EnhanceController:
                // Unlike the pack and guide cases, the whole outer array is passed on here rather
                // than param[1].
                yield return CoroutineEx.StartCoroutine(GoCardEnhance(param));
                break;
            case SID.CardPackController:
                // The caller's inner argument becomes the pack stage's single parameter.
                yield return CoroutineEx.StartCoroutine(GoPack(new object[] {param[1]}));
                break;
            case SID.SeasonController:
                yield return CoroutineEx.StartCoroutine(GoSeason());
                break;
            case SID.EliteController:
                yield return CoroutineEx.StartCoroutine(GoElite());
                break;
            case SID.GuideController:
                Json data = (Json)param;
                object inData = data[1];
                // 在進度任務中時很麻煩 所以恢復時因為之前有進行中的任務 所以直接叫StageManager.ShowStage
                yield return CoroutineEx.StartCoroutine(GoGuide(new object[] { inData }));
                break;
            case SID.CorpsController:
                yield return CoroutineEx.StartCoroutine(GoCorps());
                break;
            case SID.StationController:
                yield return CoroutineEx.StartCoroutine (GoStation ());
                break;
            default:
                checkMainPopMsg = true;
                // checkGuide runs before GoMainMenu, so the tutorial dialog is created before the
                // sub-pages are hidden.
                checkGuide();
                yield return CoroutineEx.StartCoroutine(GoMainMenu());
                break;
        }

        // These run after every target, so the guide bubbles are refreshed and the load page is
        // hidden whichever page opened. The pop-up chain is started without being waited on.
        showGuideMissionPop();
        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());
        CoroutineEx.StartCoroutine(CheckPopUpMessage(checkMainPopMsg));
    }
    private void checkGuide()
    {
        // Until the tutorial is fully complete, each main-page show adds a new guide dialog under
        // this stage's parent, in yes/no mode, with its assistant text taken from the string
        // table.
        if (!Datas.UserData.hasTutorialStep(Guide.TutorialStep.ALL_COMPLETE))
        {
            var guideDialogPrefab = (GameObject)Resources.Load("Guide/Prefabs/GuideDialog", typeof(GameObject));
            var guideDialog = ((GameObject)gameObject.transform.parent.gameObject.ExAddChild(guideDialogPrefab)).GetComponent<GuideDialog>();
            guideDialog.showPanel(true, yesNo: true);
            guideDialog.setAssistantText(SBSettings.String[30001].Msg);
        }
    }
    private IEnumerator DoesShowAD()
    {
        // The activity panel is shown only once the tutorial is complete; otherwise the routine
        // waits one frame and ends.
        if (Datas.UserData.hasTutorialStep(Guide.TutorialStep.ALL_COMPLETE))
        {
            yield return CoroutineEx.StartCoroutine(ActivityController.Show(true));
        }
        else
        {
            yield return null;
        }
    }
    private IEnumerator CheckLoginReward()
    {
        if (Datas.UserData.hasTutorialStep(Guide.TutorialStep.ALL_COMPLETE) && Datas.LoginRewardData.CanGetReward)
        {
            yield return CoroutineEx.StartCoroutine (LoginRewardPanel.Show());
        }
    }
	private IEnumerator CheckFBBindMessage()
	{
        // Once the whole chain has completed earlier in this process, no prompt is posted and no
        // waiting happens.
        if (_shownAlready)
        {
            yield break;
        }
        // Starts true, so when no prompt is posted the wait loop below ends after one frame.
        _cancel = true;
		// The prompt needs level 20 or above, a non-Facebook login and an empty shown flag in the
		// login data. The PlayerPrefs key is written at once, before the player answers.
		if(Datas.UserData.Level >= 20 && Datas.LoginData.LoginPlatform != LoginPlatform.Facebook && StringExtension.ExIsNullOrEmpty(Datas.LoginData.ShownFBBindMessage)){
			_cancel = false;
			PlayerPrefs.SetString(PlayerPrefsName.ShownFBBindMessage, "1");
			Engine.Message.MessageData data = new Engine.Message.MessageData(MID.MessageYesNo, SBSettings.String[200004].Msg);
			data.AddCallback(MessageEventType.ENTER, (object[] args)=>{
				// Confirming starts a Facebook login with these permissions, and the result
				// arrives in OnFbLoginSuccessful.
				Engine.Facebook.FacebookManager.ExLogin(OnFbLoginSuccessful, "public_profile,email,user_friends");
			});
			data.AddCallback(MessageEventType.CANCEL, delegate{
				_cancel = true;
			});
			Engine.Message.MessageManager.AddMessage(data);
		}

		// Checks once per frame until _cancel is true, which holds back the rest of
		// CheckPopUpMessage, so _shownAlready is set only after the loop ends.
		do
		{
			yield return new WaitForEndOfFrame();
		}
		while(!_cancel);
	}
    private void OnFbLoginSuccessful(bool isSuccess)
    {
        // Only a successful login goes on to binding; a failed login does nothing here.
        if (isSuccess)
        {
            DebugEx.Log(string.Format("Login was successful : \n[UserId: {0}]\n[Token: {1}]", FB.UserId, FB.AccessToken));
            CoroutineEx.StartCoroutine(BindFBAccount());
        }
    }

    private IEnumerator BindFBAccount()
    {
        // Sends the Facebook access token as request 21 and waits for the reply.
        RID21Request req = new RID21Request(FB.AccessToken);
        yield return Engine.Net.NetManager.Send(req);

        int stringId = 0;
        Engine.Message.MessageData data;

        //登入失敗
        if(req.Status != 0)
		{
			// Each of statuses 11, 12 and 13 has its own message string, and any other non-zero
			// status shares a single one.
			switch(req.Status){
			case 11:	//Facebook User ID not available
				stringId = 200006;
				break;
			case 12:	//FaceBook User Email not available (if have built)
				stringId = 200007;
				break;
			case 13:	//Facebook User phone not available
				stringId = 200008;
				break;
			default:
				stringId = 200009;
				break;
			}
            // Setting the flag here ends the wait loop in CheckFBBindMessage.
            _cancel = true;
			data = new Engine.Message.MessageData(MID.MessageYes, SBSettings.String[stringId].Msg);
			Engine.Message.MessageManager.AddMessage(data);
            yield break;
        }

        // A zero status with no result only logs and stops, without showing a message.
        if (req.Result == null)
        {
            DebugEx.Log("rid 21 is null");
            yield break;
        }
		// The result is read as an array, and its elements 0 and 1 become the two strings stored
		// with the Facebook login data.
		req.Result.IsArray = true;
        Datas.LoginData.SetLoginData(LoginPlatform.Facebook, req.Result[0].StringValue, req.Result[1].StringValue);

		stringId = 200005;
		data = new Engine.Message.MessageData(MID.MessageYes, SBSettings.String[stringId].Msg);
		Engine.Message.MessageManager.AddMessage(data);

        // After a successful bind the mail build status is refreshed.
        AllBuildStatus.RequestSingleRequest(UpdateBuildStatusType.MAIL);
    }

    /// <summary>
    /// 需要依照主頁面所需加入邏輯 MainMenu因為有basestage  為了知道要回主頁面的哪個地方 就不用再Add 再移除MainMenuController了
    /// </summary>
    public override IEnumerator RestoreStage(SID fromSid, object[] param)
    {
        // The last sub-page recorded by ChangeMainSubStage chooses the restore path. The ranklist
        // is rebuilt through GoRanklist with the restore param rather than restored.
        SID lestSubStage = LsetSceneFromMain;
        switch (lestSubStage)
        {
            case SID.WarController:
                yield return CoroutineEx.StartCoroutine(RestoreWar(fromSid, param));
                break;
            case SID.PVPPageController:
                yield return CoroutineEx.StartCoroutine(RestorePVP(fromSid, param));
                break;
            case SID.RanklistController:
                yield return CoroutineEx.StartCoroutine(GoRanklist(param));
                break;
            case SID.GuideController:
                yield return CoroutineEx.StartCoroutine(RestoreGuide(fromSid, param));
                break;
            case SID.SeasonController:
                yield return CoroutineEx.StartCoroutine(RestoreSeason(fromSid, param));
                break;
            case SID.EliteController:
                yield return CoroutineEx.StartCoroutine(RestoreElite(fromSid, param));
                break;
            default:
                // When no sub-page case matches, a return from any of the five card screens
                // reopens the card editor and any other origin reopens the main page. Example:
                // LsetSceneFromMain is MainMenuController and fromSid is GrantController, so
                // GoCardEditor runs.
                switch (fromSid)
                {
                    case SID.EnhanceController:
                    case SID.EvolutionController:
                    case SID.GrantController:
                    case SID.TeamEditorController:
                    case SID.FiredController:
                        yield return CoroutineEx.StartCoroutine(GoCardEditor());
                        break;
                    default:
                        yield return CoroutineEx.StartCoroutine(GoMainMenu());
                        break;
                }
                break;
        }

        // Unlike ShowStage, restoring never starts the pop-up chain.
        showGuideMissionPop();
        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());
    }
    public override void EndStage()
    {
        // Saves the scroll offset for the next AwakeStage and undoes the registrations made there.
        Datas.LoginData.MainPosition = MainContentPosition;
        rpcUnRegister();

        ApplicationEx.OnAppPause -= WhenAppPasue;
        ApplicationEx.OnAppRestore -= WhenAppRestore;
    }
    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    public static IEnumerator Show()
    {
        // Inside the main menu scene the stage is reshown with a null param, which opens the main
        // page unless LastSceneQueue holds a target. Otherwise the load page is shown first and
        // the scene is changed after it.
        if (StageManager.GetNowSceneSID.Equals(SID.MainMenuController))
        {
            yield return CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.MainMenuController, null));
        }
        else
        {
            yield return CoroutineEx.StartSerialRoutines(
                MainControl.Instance.ShowLoadPage(),
                StageManager.ChangeScene(SID.MainMenuController, null, true)
                );
        }
    }
    /// <summary>
    /// Takes the same two paths as Show, but passes [sid, param], so ShowStage opens sub-page sid
    /// with param as its inner argument.
    /// </summary>
    public static IEnumerator ShowTheme(SID sid, object[] param = null)
    {
        if (StageManager.GetNowSceneSID == SID.MainMenuController)
        {
            yield return CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.MainMenuController, new object[] { sid, param }));
        }
        else
        {
            yield return CoroutineEx.StartSerialRoutines(
                MainControl.Instance.ShowLoadPage(),
                StageManager.ChangeScene(SID.MainMenuController, new object[] { sid, param }, true)
                );
        }
    }

    #region Internal Function

    public void OnCardEditor()
    {
        // MainMenuCardEditor.Show routes back into this stage's ShowStage with the card editor as
        // the target.
        CoroutineEx.StartCoroutine(MainMenuCardEditor.Show());

        //Test Json
        Json a = new Json();
        Json b = Json.Parse(":[ [2,120],[15,[6,1]] ]");
        a["46"] = b;

        Json c = Json.Parse("[ [2, 1000],[15,[10,10]],[15,[2,99]],[47,10],[48,10],[46,[1001,99]],[46,[41001,48]],[46,[20001,45]],[46,[15529,1]] ]");
    }

    private IEnumerator TEST()
    {
        yield return Test();
        yield return Test();
    }
    private Coroutine Test()
    {
        DebugEx.LogError("1");
        return CoroutineEx.StartCoroutine(Test2());
    }
    private IEnumerator Test2()
    {
        DebugEx.LogError("2");
        yield break;
    }
    private IEnumerator RequestListsBuildsInfos()
    {
        // Season, mail, PVP and corps-request statuses are fetched together each time the main
        // page opens.
        UpdateBuildStatusType[] lists = new UpdateBuildStatusType[] {
            UpdateBuildStatusType.SEASON,
            UpdateBuildStatusType.MAIL,
            UpdateBuildStatusType.PVP,
            UpdateBuildStatusType.CORPS_REQUEST_MESSAGE
        };
        yield return CoroutineEx.StartCoroutine(AllBuildStatus.RequestListsBuildsInfos(lists));
    }
    /// <summary>
    /// Contains no yield, so the list of hide routines is built as soon as it is called. Callers
    /// wait on the parallel routine it returns.
    /// </summary>
    private IEnumerator HideAllStageInMainMenu(SID ignoreSid = SID.NONE)
    {
        SID[] removeStages = {
                                 SID.PVPPageController,
                                 SID.WarController,
                                 SID.DoorController,
                                 SID.CardPackController,
                                 SID.TeamEditorController,
                                 SID.EnhanceController,
                                 SID.EvolutionController,
                                 SID.GrantController,
                                 SID.FiredController,
                                 SID.RanklistController,
                                 SID.MailController,
                                 SID.FragmentController,
                                 SID.MarketController,
                                 SID.SeasonController,
                                 SID.EliteController,
                                 SID.GuideController,
                                 SID.MainMenuCardEditor,
                                SID.CorpsController,
                                SID.StationController
                             };

        List<IEnumerator> hideStage = new List<IEnumerator>();
        for (int i = 0; i < removeStages.Length; i++)
        {
            // ignoreSid keeps the page that was just opened visible; with NONE every listed page
            // is hidden.
            if (ignoreSid != removeStages[i])
            {
                hideStage.Add(StageManager.HideStage(removeStages[i]));
            }
        }
        return CoroutineEx.ParallelRoutines(hideStage.ToArray());
    }
    private IEnumerator CheckPopUpMessage(bool check)
    {
        // If the activity panel is still open after the first step, the chain stops before
        // _shownAlready is set, so the next main-page show tries the remaining steps again.
        if (!check)
        {
            yield break;
        }
        yield return CoroutineEx.StartCoroutine(DoesShowAD());
        if(ActivityController.IsOpened)
        {
            //活動需先確認再跳出訊息
            yield break;
        }
        yield return CoroutineEx.StartCoroutine(CheckLoginReward());
        yield return CoroutineEx.StartCoroutine(CheckFBBindMessage());
        _shownAlready = true;
    }
    public IEnumerator GoMainMenu()
    {
        // The main page is activated first. The sub-pages must finish hiding before the main menu
        // is recorded as the current sub-page.
        gameObject.SetActive(true);

        yield return CoroutineEx.StartCoroutine(HideAllStageInMainMenu());

        CoroutineEx.StartCoroutine(RequestListsBuildsInfos());

        ChangeMainSubStage(SID.MainMenuController);

        AudioManagerEx.Play(AudioID.BG);
        // Assets no longer referenced by the hidden sub-pages are released on each main-page show.
        Resources.UnloadUnusedAssets();

        MainControl.LogScreen(SID.MainMenuController.ToString());
    }

    private IEnumerator GoPVP()
    {
        // The PVP page is shown before the others are hidden, and the main page is deactivated
        // only after both steps finish.
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.ShowStage(SID.PVPPageController),
            HideAllStageInMainMenu(SID.PVPPageController));
        gameObject.SetActive(false);

        ChangeMainSubStage(SID.PVPPageController);

        AudioManagerEx.Play(AudioID.BG);
    }

    private IEnumerator RestorePVP(SID fromSid, object[] param)
    {
        yield return CoroutineEx.StartCoroutine(StageManager.RestoreStage(SID.PVPPageController, fromSid, param));
        gameObject.SetActive(false);

        ChangeMainSubStage(SID.PVPPageController);

        AudioManagerEx.Play(AudioID.BG);
    }
    private IEnumerator GoWar()
    {
        // Unlike the other Go methods, the sub-page is recorded before the war page is shown.
        ChangeMainSubStage(SID.WarController);

        yield return CoroutineEx.StartSerialRoutines(
            StageManager.ShowStage(SID.WarController),
            HideAllStageInMainMenu(SID.WarController));
        gameObject.SetActive(false);

        AudioManagerEx.Play(AudioID.Bgmusic3);
    }

    private IEnumerator RestoreWar(SID fromSid, object[] param)
    {
        yield return CoroutineEx.StartCoroutine(StageManager.RestoreStage(SID.WarController, fromSid, param));
        gameObject.SetActive(false);

        ChangeMainSubStage(SID.WarController);

        AudioManagerEx.Play(AudioID.Bgmusic3);
    }
    private IEnumerator GoDoor()
    {
        // The mask covers both the add and the hide. The door stage is placed under
        // _doorControllerPoint, and ChangeMainSubStage is not called, so LsetSceneFromMain keeps
        // its previous value.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStage(_doorControllerPoint, SID.DoorController), // 打開Call別的章要把 DoorController 加上去
            HideAllStageInMainMenu(SID.DoorController));
        NetLoadMaskObj.Instance.HideMask();

        gameObject.SetActive(false);

        AudioManagerEx.Play(AudioID.Bgmusic2);
    }
    private IEnumerator GoRanklist(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        // The ranklist is added with the given param, which is null from ShowStage and the restore
        // param from RestoreStage.
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStageAsync(SID.RanklistController, param),
            HideAllStageInMainMenu(SID.RanklistController));
        NetLoadMaskObj.Instance.HideMask();

        ChangeMainSubStage(SID.RanklistController);

        AudioManagerEx.Play(AudioID.BG);
    }

    private IEnumerator GoPack(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        // This is the reverse of the other Go methods: the pages are hidden before the pack stage
        // loads. Because no page is ignored, the pack stage is itself in the hide list, so the
        // hide has to finish first.
        yield return CoroutineEx.StartSerialRoutines(
            HideAllStageInMainMenu(),
            StageManager.AddStageAsync(SID.CardPackController, param));
        NetLoadMaskObj.Instance.HideMask();

        ChangeMainSubStage(SID.CardPackController);

        AudioManagerEx.Play(AudioID.BG);
    }

    private IEnumerator GoCardEditor()
    {
        // Neither hides the other sub-pages nor records a sub-page; RestoreStage reaches this page
        // again through fromSid.
        yield return CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.MainMenuCardEditor, null));

        gameObject.SetActive(false);
        AudioManagerEx.Play(AudioID.BG);
    }

    private IEnumerator GoCardEnhance(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStageAsync(SID.EnhanceController, param),
            HideAllStageInMainMenu(SID.EnhanceController));
        NetLoadMaskObj.Instance.HideMask();

        ChangeMainSubStage(SID.EnhanceController);

        AudioManagerEx.Play(AudioID.BG);
    }
    private IEnumerator GoSeason(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStageAsync(SID.SeasonController, param),
            HideAllStageInMainMenu(SID.SeasonController));
        NetLoadMaskObj.Instance.HideMask();

        ChangeMainSubStage(SID.SeasonController);

        AudioManagerEx.Play(AudioID.BG);
    }

    private IEnumerator GoElite(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStageAsync(SID.EliteController, param),
            HideAllStageInMainMenu(SID.EliteController));
        NetLoadMaskObj.Instance.HideMask();

        ChangeMainSubStage(SID.EliteController);

        AudioManagerEx.Play(AudioID.BG);
    }

    private IEnumerator GoCorps(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        // Like GoDoor, this leaves LsetSceneFromMain unchanged, so a later restore falls back to
        // the fromSid rules.
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStage(SID.CorpsController),
            HideAllStageInMainMenu(SID.CorpsController));
        NetLoadMaskObj.Instance.HideMask();

        gameObject.SetActive(false);

        AudioManagerEx.Play(AudioID.BG);
    }
    private IEnumerator GoStation(object[] param = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask ();
        yield return CoroutineEx.StartSerialRoutines(
            StageManager.AddStage(SID.StationController), 
            HideAllStageInMainMenu(SID.StationController));
        // Here the sub-page is recorded before the mask is hidden, unlike the other masked Go
        // methods.
        ChangeMainSubStage(SID.StationController);
        NetLoadMaskObj.Instance.HideMask();

        gameObject.SetActive (false);

        AudioManagerEx.Play(AudioID.Bgmusic2);
    }
    private IEnumerator GoGuide(object[] param)
    {
        DebugEx.Log(param);
        NetLoadMaskObj.Instance.ShowBallMask();
        // The mask shown above is not hidden in this method.
        yield return CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.GuideController, param));

        //判定如果旅程頁面是在叫出MainMenu後立刻叫出來的話則不改回MainMenu的PosY。讓他維持原本的樣子
        if (!Datas.UserData.hasTutorialStep(Guide.TutorialStep.ALL_COMPLETE))
        {
            ChangeMainSubStage(SID.GuideController);
        }
    }
    private IEnumerator RestoreGuide(SID fromSid, object[] param)
    {
        // The guide stage is restored rather than shown again, then recorded as the current
        // sub-page.
        yield return CoroutineEx.StartCoroutine(StageManager.RestoreStage(SID.GuideController, fromSid, param));

        ChangeMainSubStage(SID.GuideController);

        AudioManagerEx.Play(AudioID.BG);
    }
    #endregion

    #region Public Function
    public IEnumerator GoTeamEditor()
    {
        // The Go methods in this region hand back other stages' Show routines, which
        // MainMenuCardEditor's buttons start.
        yield return CoroutineEx.StartCoroutine(TeamEditorController.Show());
    }
    public IEnumerator GoEnhance()
    {
        return EnhanceController.Show();
    }

    public IEnumerator GoEvolution()
    {
        return EvolutionController.Show();
    }

    public IEnumerator GoGrant()
    {
        return GrantController.Show();
    }

    public IEnumerator GoFired()
    {
        return FiredController.Show();
    }

    public void OnFragment()
    {
        CoroutineEx.StartCoroutine(FragmentController.Show());
    }

    public void OnCardPack()
    {
        CoroutineEx.StartCoroutine(CardPackController.Show());
    }

    public void OnWar()
    {
        CoroutineEx.StartCoroutine(WarController.Show());
    }

    public void OnMarket()
    {
        CoroutineEx.StartCoroutine(MarketController.Show());
    }

    public void OnSeason()
    {
        CoroutineEx.StartCoroutine(SeasonController.Show());
    }

    public void OnElite()
    {
        CoroutineEx.StartCoroutine(EliteController.Show());
    }

    private IEnumerator RestoreSeason(SID fromSid, object[] param)
    {
        // The season page is reopened from scratch with only fromSid as its parameter;
        // RestoreElite also passes the restore param.
        yield return CoroutineEx.StartCoroutine(GoSeason(new object[] { fromSid }));
    }

    private IEnumerator RestoreElite(SID fromSid, object[] param)
    {
        yield return CoroutineEx.StartCoroutine(GoElite(new object[] { fromSid, param }));
    }

    public void OnDoor()
    {
        CoroutineEx.StartCoroutine(DoorController.Show());
    }

    public void OnPVP()
    {
        CoroutineEx.StartCoroutine(PVPPageController.Show());
    }

    public void OnCorps()
    {
        CoroutineEx.StartCoroutine(CorpsControl.Show());
    }

    public void OnStation()
    {
        CoroutineEx.StartCoroutine(StationMainController.Show());
    }

    public void OnPurchase()
    {
        CoroutineEx.StartCoroutine(InAppPurchaseMenu.Show());
    }

    public void OnRanklist()
    {
        CoroutineEx.StartCoroutine(RanklistController.Show());
    }

    public void OnActiviry()
    {
        CoroutineEx.StartCoroutine(MainActivityController.Show());
    }

    public void OnLoginReward()
    {
        CoroutineEx.StartCoroutine(LoginRewardPanel.Show());
    }

    public void OnMail()
    {
        CoroutineEx.StartCoroutine(MailController.Show());
    }

    public void OnBook()
    {
        CoroutineEx.StartCoroutine(BookController.Show(_bookControllerPoint));
    }

    public void OnActivity()
    {
        CoroutineEx.StartCoroutine(ActivityController.Show(false));
    }

    public void OnAtari()
    {
        CoroutineEx.StartCoroutine(AtariController.Show());
    }

    public void OnSetting()
    {
        SettingPanel.Show(0);
    }

    public void OnGC()
    {
        GC.Collect();
    }
    #endregion
    private void showGuideMissionPop()
    {
        // Every bubble is hidden first, so at most one is active afterwards.
        for (int i = 0; i < GuidePopList.Length; i++)
        {
            GuidePopList[i].SetActive(false);
        }

        // Shows the bubble for the first mission step not yet completed and stores that step as
        // the current guide mission. GuidePopList is indexed in step with guideMissionList, so it
        // needs at least as many entries. When every step is done, no bubble is shown.
        for (int i = 0; i < GuideMission.guideMissionList.Length; i++)
        {
            var missionStep = GuideMission.guideMissionList[i];
            if (!Datas.UserData.hasTutorialStep(missionStep))
            {
                Datas.UserData.GuideMissionStep = missionStep;
                GuidePopList[i].SetActive(true);
                break;
            }
        }
    }
    #region  MSGTest
    void rpcRegister()
    {
        Engine.RPCManager.RPCManager.Register(RPCReceiveProtocol.chat, RpcChat);
    }
    void rpcUnRegister()
    {
        Engine.RPCManager.RPCManager.Unregister(RPCReceiveProtocol.chat, RpcChat);
    }
	
	void RpcChat(Json args)
	{
		// Expects [channel, user name, message]. Any cast or index failure is swallowed, so a
		// malformed message is dropped without logging.
		try{
			string userName = (string)args[1];
			string msg = (string)args[2];
			DebugEx.LogWarning(string.Format("頻道{0} {1}:{2}", args[0], userName, msg));
		}catch{}
	}

    public void testChat()
    {
        RPCSender.Chat(1, "HIHI");
    }
    #endregion
}
