/*
 * Runs the in-game tutorial as a chain of tutorial entries, each made of numbered steps read from
 * the tutorial settings table. ShowStage either starts a single page guide requested through
 * goTeachUI or picks the first entry the user has not finished, then startGuide loads that entry's
 * pictures and gotoNextStep shows each step. Clicks on the dialog or picture call updateStep,
 * which moves to the next step, the next entry, the guide battle or the end. nowGuildFlag selects
 * the table row and nowGuildStep the step within it, so both change together. Progress is saved to
 * the server with GoToSaveFlag and mirrored in local user data.
 */
using UnityEngine;
using System.Collections;
using Common.Settings;
using Common.Players;
using Engine.Net;
using Guide;
using Engine.Stage;
using Engine.Datas;
using Engine.Utility;
using static Common.Data.Datas;

public class GuideController : BaseStage {

    public GuideDialog GuideDialogPanel;

    /// <summary>
    /// Index into guildListData of the entry being shown.
    /// </summary>
    private int guildListFlag = 0;
    /// <summary>
    /// Tutorial table key of the current entry; TutorialDatas and GuideUI read it.
    /// </summary>
    private int nowGuildFlag = 0;
    /// <summary>
    /// 1-based step within the current entry, running up to totalGuildSteps.
    /// </summary>
    private int nowGuildStep=0;
    private int totalGuildSteps = 0;
		
    private GameObject guideUI;
    /// <summary>
    /// Last spawned picture container, destroyed when a later step spawns its own and when the
    /// stage is cleared.
    /// </summary>
    private GameObject preGuideUI;

    /// <summary>
    /// Set by startPageGuild: a single-entry guide that shows the skip button and skips the
    /// ALL_COMPLETE save at the end.
    /// </summary>
    private bool pageMode = false;
    private SID backSceneID;

    private bool skipMode = false;
    /// <summary>
    /// battleStep and preLoadComplete form a handshake: whichever of updateStep and PreLoadBattle
    /// reaches the battle second starts it.
    /// </summary>
    private bool battleStep;
    private bool preLoadComplete;

    /// <summary>
    /// Full sequence; the GUIDE_BATTLE entry shows no steps and is handled by starting
    /// GoToGuideBattle.
    /// </summary>
    private TutorialStep[] guildList = new TutorialStep[]{
            TutorialStep.MAIN_GUIDE,
            TutorialStep.GUIDE_BATTLE,
            TutorialStep.MAIN_GUIDE_AFTER_BATTLE,
            TutorialStep.ALL_COMPLETE
    };

    /// <summary>
    /// Used when the player skips the guide, leaving only the final entry.
    /// </summary>
    private TutorialStep[] guildList2 = new TutorialStep[]{
            TutorialStep.ALL_COMPLETE 
    };

    /// <summary>
    /// Filled by startPageGuild with the one requested step.
    /// </summary>
    private TutorialStep[] pageGuild = new TutorialStep[1];

		public static int[] GuidePlayersId
		{
				// Builds a new array on each access; PreLoadBattle preloads these player images
				// before the guide battle.
				get { 
						return new int[]{
								3506,3507,3505,3508,4507,4509,4508,//正道
								3501,4503,13505,14503,13503,13502,14509,13504,14502,14512,14510,//野道
								3001,4004,3005,4005,13004,14002,14008,//外來魂
						};}
		}

    public override void AwakeStage()
    {
        base.AwakeStage();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 展開教學 主要流程
    /// </summary>
    /// <param name="param">參數</param>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Json data = (Json)param;
        // The first element holds the request: from goTeachUI it is an array of method, step and
        // return scene; from the dialog's yes/no buttons it is a TutorialType value.
        Json guideData = data[0][0];
        if ((int)guideData[0] == (int)GuideBase.METHOD_SHOW_MISSION_COMPLETE)
        {
            TutorialStep step = (TutorialStep)guideData[1].IntValue;
            SID id = (SID)guideData[2].IntValue;
            startPageGuild(step, id);
        }
        else
        {
            // ALL also starts preloading battle images in the background so they may be ready when
            // the battle entry is reached.
            if ((int)guideData == (int)TutorialType.ALL)
            {
                skipMode = false;
                CoroutineEx.StartCoroutine(PreLoadBattle());
            }
            else if ((int)guideData == (int)TutorialType.SKIP)
            {
                skipMode = true;
            }

            // Resumes at the first entry not yet recorded in user data, e.g. index 2 once
            // MAIN_GUIDE and GUIDE_BATTLE are saved; if all are recorded, guildListFlag and
            // nowGuildFlag keep their previous values.
            for (int i = 0; i < this.guildListData.Length; i++)
            {
                TutorialStep flag = this.guildListData[i];
                if (!UserData.hasTutorialStep(flag))
                {
                    this.guildListFlag = i;
                    this.nowGuildFlag = (int)flag;
                    break;
                }
            }
            startGuide();
        }

        MainControl.LogScreen(SID.GuideController.ToString());
        yield break;
    }


    /// <summary>
    /// 結束教學
    /// </summary>
    public override void EndStage()
    {
    }

    private IEnumerator loadGuidePic(System.Action callback) {
        // Steps are numbered from 1, hence i+1; steps without a picture name are skipped, each
        // texture finishes loading into weak storage before the next starts, and the callback runs
        // only after all of them.
        for (int i = 0; i < TutorialDatas.TotalSteps; i++) {
            int index = i+1;
            string picName = TutorialDatas.GetTutorialUiName(index);
            if (picName == string.Empty) continue;

            string path = getGuidePicPath(picName);
            TextureDataRequest req = new TextureDataRequest(path, 1);

            yield return CoroutineEx.StartCoroutine(Engine.Datas.DatasManager.Load(req, StorageType.WeakSave, false));
        }
        callback();
    }
		
    /// <summary>
    /// 開始教學
    /// </summary>
    private void startGuide()
    {
        totalGuildSteps = TutorialDatas.TotalSteps;
        // Always restarts at step 1 of the current entry, and dialog mask clicks advance through
        // the same updateStep as picture clicks.
        nowGuildStep = 1;

        GuideDialogPanel.btnClick = this.updateStep;

        CoroutineEx.StartCoroutine(loadGuidePic(afterLoadPic));
    }

    public void afterLoadPic() {
        this.gameObject.SetActive(true);
        // Brought to the front so the guide covers other UI; the skip button appears only in page
        // mode.
        gameObject.transform.ExSetHighestOrder();

        GuideDialogPanel.skipButtonStatus = pageMode;

        NetLoadMaskObj.Instance.HideMask();

        this.gotoNextStep();
    }

    /// <summary>
    /// 額外的教學步驟
    /// </summary>
    /// <param name="step"></param>
    /// <param name="id"></param>
    public void startPageGuild(TutorialStep step,SID id)
    {
        // The requested step is saved as soon as the page guide starts, not when it ends.
        CoroutineEx.StartCoroutine(GoToSaveFlag(step));
        pageMode = true;
        pageGuild[0] = step;
        nowGuildFlag = (int)step;
        backSceneID = id;
        this.startGuide();
    }

    /// <summary>
    /// 前往下一步驟
    /// </summary>
    private void gotoNextStep()
    {
        // The previous container is destroyed only when this step has its own picture; reading
        // GuideUI then spawns the new one.
        if (TutorialDatas.hasTutorialUI(nowGuildStep))
        {
            if (preGuideUI != null)
            {
                Destroy(preGuideUI);
            }
            GuideUI.SetActive(true);
        }

        // Steps without adviser text hide the dialog, leaving the picture as the click target.
        if (TutorialDatas.hasAdviserTakling(nowGuildStep))
        {
            GuideDialogPanel.showPanel(true, true, false);
            GuideDialogPanel.setAssistantText(adviserStr, true,TextAnchor.MiddleLeft);
        }
        else
        {
            GuideDialogPanel.showPanel(false);
        }
       
    }

    /// <summary>
    /// 更新步驟
    /// </summary>
    public void updateStep()
    {
        // Three outcomes: the next step of this entry, the next entry of guildListData, or the
        // end. With the full list, finishing the last step of MAIN_GUIDE (index 0) moves to index
        // 1, GUIDE_BATTLE, which starts the battle instead of showing steps.
        if (nowGuildStep + 1 <= totalGuildSteps)
        {
            nowGuildStep++;
            this.gotoNextStep();
        }
        else if (guildListFlag + 1 < guildListData.Length)
        {
            TutorialStep saveFlag = guildListData[guildListFlag];
            // MAIN_GUIDE is not saved here; RestoreStage saves it together with GUIDE_BATTLE.
            if (saveFlag != TutorialStep.MAIN_GUIDE)
            {
                this.StartCoroutine(GoToSaveFlag(saveFlag));
            }

            guildListFlag++;
            TutorialStep nextFlag = guildListData[guildListFlag];
            if (nextFlag == TutorialStep.GUIDE_BATTLE)
            {
                this.battleStep = true;
                // If preloading is still running, the ball mask is shown and PreLoadBattle starts
                // the battle when it completes.
                if (preLoadComplete)
                {
                    CoroutineEx.StartCoroutine(GoToGuideBattle());
                }
                else
                {
                    NetLoadMaskObj.Instance.ShowBallMask();
                }
                // Returns without touching nowGuildFlag or nowGuildStep.
                return;
            }
            else
            {
                nowGuildFlag = (int)nextFlag;
                totalGuildSteps = TutorialDatas.TotalSteps;
                nowGuildStep = 1;
                // The next entry's pictures load before its first step shows.
                CoroutineEx.StartCoroutine(loadGuidePic(gotoNextStep));
            }
        }
        else
        {
            GuideDialogPanel.showPanel(false, false);

            // Page guides skip this save; otherwise saving ALL_COMPLETE with complete set also
            // opens the main menu.
            if (!pageMode)
            {
                CoroutineEx.StartCoroutine(GoToSaveFlag(TutorialStep.ALL_COMPLETE, true));
            }
            clearStage();
        }
    }

    /// <summary>
    /// 清除關卡
    /// </summary>
    public void clearStage()
    {
        // Drops weak-stored data, which includes the tutorial pictures and adviser image loaded
        // during the guide.
        Engine.Datas.DatasManager.ClearWeak();
        if (preGuideUI != null)
        {
            GameObject.Destroy(preGuideUI);
        }
        gameObject.SetActive(false);
    }

    private IEnumerator PreLoadBattle()
    {
        yield return CoroutineEx.StartCoroutine(PlayerBase.PreloadPlayerImage(Engine.Datas.StorageType.WeakSave, GuidePlayersId));
        preLoadComplete = true;
        // If updateStep is already waiting at the battle entry, start the battle and drop the mask
        // it showed.
        if (battleStep)
        {
            CoroutineEx.StartCoroutine(GoToGuideBattle());
            NetLoadMaskObj.Instance.HideMask();
        }
    }

    private IEnumerator GoToGuideBattle()
    {
        // Cleared so a later PreLoadBattle completion does not start the battle again; the next
        // line waits one frame before loading the battle data.
        battleStep = false;
        yield return 0;
        string battleTestData = Resources.Load<TextAsset>("Guide/GuideBattleData").text;
        Json gameJson = Json.Parse(battleTestData);
        BattleStage.ShowBattleGuide(gameJson);
    }		

    /// <summary>
    /// 回到最後停留的頁面
    /// </summary>
    public void backToLastScene()
    {
        // With a recorded scene, return there; several scenes are opened after the main menu or
        // card editor theme so they sit on top of it. Without one, the last recorded scene is
        // restored behind a load page.
        if (backSceneID != SID.NONE)
        {
            switch (backSceneID)
            {
                case SID.WarController:
                    CoroutineEx.StartCoroutine(WarController.Show());
                    break;

                case SID.PVPPageController:
                    CoroutineEx.StartCoroutine(PVPPageController.Show());
                    break;

                case SID.DoorController:
                    CoroutineEx.StartCoroutine(DoorController.Show());
                    break;

                case SID.CardPackController:
                    CoroutineEx.StartSerialRoutines(
                        MainMenuController.Show(),
                        CardPackController.Show()
                        );
                    break;

                case SID.SeasonController:
                    CoroutineEx.StartSerialRoutines(
                        MainMenuController.Show(),
                        SeasonController.Show()
                        );
                    break;

                case SID.TeamEditorController:
                    CoroutineEx.StartSerialRoutines(
                        MainMenuController.ShowTheme(SID.MainMenuCardEditor),
                        TeamEditorController.Show()
                        );
                    break;

                case SID.EnhanceController:
                    CoroutineEx.StartSerialRoutines(
                        MainMenuController.ShowTheme(SID.MainMenuCardEditor),
                        EnhanceController.Show(string.Empty)
                        );
                    break;

                case SID.EvolutionController:
                    CoroutineEx.StartSerialRoutines(
                        MainMenuController.ShowTheme(SID.MainMenuCardEditor),
                        EvolutionController.Show(string.Empty)
                        );
                    break;

                case SID.GrantController:
                    CoroutineEx.StartSerialRoutines(
                        MainMenuController.ShowTheme(SID.MainMenuCardEditor),
                        GrantController.Show(string.Empty)
                        );
                    break;

                default:
                    CoroutineEx.StartSerialRoutines(
                        MainControl.Instance.ShowLoadPage(),
                        StageManager.ChangeSceneNoRecord(backSceneID, null)
                        );
                    break;
            }
        }
        else
        {
            CoroutineEx.StartCoroutine(CoroutineEx.SerialRoutines(
                MainControl.Instance.ShowLoadPage(),
                StageManager.RestoreLastScene()
                ));
        }
    }

    //--------------------------------
    // static method
    //--------------------------------

    /// <summary>
    /// 傳送紀錄教學步驟
    /// </summary>
    public static IEnumerator GoToSaveFlag(TutorialStep flag,bool complete = false)
    {
        RID152Request req = new RID152Request(flag);
        yield return NetManager.Send(req);
        // The flag is added to local user data only after the request has been sent, so
        // hasTutorialStep reflects it once this coroutine has passed the send.
        UserData.addNewbieState((int)flag);
        if (complete)
        {
            CoroutineEx.StartCoroutine(MainMenuController.Show());
        }
    }

    /// <summary>
    /// 前往教學
    /// </summary>
    /// <param name="step">教學索引值</param>
    /// <param name="backSID">返回頁面ID</param>
    public static void goTeachUI(TutorialStep step,SID backSID)
    {
        // Builds the array that ShowStage recognises by its first element: method, step, then
        // return scene.
        Json data = new Json();
        data.IsArray = true;
        data[0] = (Json)(int)GuideBase.METHOD_SHOW_MISSION_COMPLETE;
        data[1] = (Json)(int)step;
        data[2] = (Json)(int)backSID;
        CoroutineEx.StartCoroutine(MainMenuController.ShowTheme(SID.GuideController,new object[]{data}));
    }

    //----------------------------------------
    // getter
    //----------------------------------------

    private Common.Settings.Tables.TutorialTable.Row TutorialDatas { get { return SBSettings.Tutorial[nowGuildFlag]; } }
		
    /// <summary>
    /// 助手說的話
    /// </summary>
    /// <value>助手說的話的string</value>
    private string adviserStr { get { return TutorialDatas.GetAdviserString(nowGuildStep); } }

    /// <summary>
    /// Each read instantiates a new container under GuideContent for the current step and records
    /// it as preGuideUI, so it is read once per step.
    /// </summary>
    private GameObject GuideUI
    {
        get
        {
            string picName = SBSettings.Tutorial[nowGuildFlag].GetTutorialUiName(nowGuildStep);
            string uiPath = getGuidePrefabPath(picName);
            string picPath = getGuidePicPath(picName);

            GameObject resObj = Resources.Load(uiPath, typeof(GameObject)) as GameObject;
            //教學的底圖
            GameObject guide = gameObject.transform.FindChild("GuideContent").gameObject.ExAddChild(resObj);

            //根據step 給予教學底圖內容
            guide.GetComponent<GuideContainer>().init(picPath,this);

            this.guideUI = guide;
            this.preGuideUI = guide;

            return this.guideUI;
        }
    }

    /// <summary>
    /// 取得教學圖片路徑
    /// </summary>
    private string getGuidePrefabPath(string str)
    {
        // Expects at least two '/'-separated parts with a non-empty second part, whose first
        // letter picks a shared prefab: "x/f2" gives GuideContainer, "x/e2" GuideContainer2, and
        // "x/k2" gives Guide/Prefabs/x/k2.
        string[] tmpStr = str.Split('/');
        if (tmpStr[1].Substring(0, 1) == "f")
        {
            return "Guide/Prefabs/GuideContainer";
        }
        else if (tmpStr[1].Substring(0, 1) == "e")
        {
            return "Guide/Prefabs/GuideContainer2";
        }
        else
        {
            return "Guide/Prefabs/" + str;
        }
    }

    private string getGuidePicPath(string str)
    {
        return "images/teach/" + str + ".jpg";
    }

    /// <summary>
    /// Page mode takes precedence over skip mode; otherwise the full list.
    /// </summary>
    private TutorialStep[] guildListData
    {
        get
        {
            if (pageMode)
            {
                return pageGuild;
            }
            else if (skipMode)
            {
                return guildList2;
            }
            return guildList;
        }
    }

    public override IEnumerator RestoreStage(SID fromSid, object[] param)
    {
        // Marks the first two entries done, then reopens the guide with ALL so ShowStage resumes
        // at the first unrecorded entry.
        yield return CoroutineEx.StartSerialRoutines(
                    GoToSaveFlag(TutorialStep.MAIN_GUIDE),
                    GoToSaveFlag(TutorialStep.GUIDE_BATTLE)
            );
        AudioManagerEx.Play(AudioID.BG);
        CoroutineEx.StartCoroutine(MainMenuController.ShowTheme(SID.GuideController, new object[] { TutorialType.ALL }));
    }
}
