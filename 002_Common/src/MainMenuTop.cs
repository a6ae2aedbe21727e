/*
 * Top bar shared by the PVP page, the war map and other main-menu stages. AwakeStage looks up the
 * MainMenuController stage and starts the player info panel. ShowStage stores the target SID from
 * param[0]; that SID chooses which bar items and title are shown and routes the back, home and
 * teach buttons. EndStage removes the player info listeners that AwakeStage registered.
 */
using HeavyDutyInspector;
using Engine.Stage;
using System.Collections;
using Common.Settings;
using Engine.Message;

public class MainMenuTop : TopBar
{
    /// <summary>
    /// Looked up once in AwakeStage; the back handler dereferences it for both the PVP and war
    /// cases.
    /// </summary>
    private MainMenuController _mainMenuController;
    
    [Comment("玩家簡易資訊", CommentType.Info)]
    public MainMenuTopUserSimpleInfo UserSimpleInfo;

    [Comment("提供複數標題", CommentType.Info)]
    public MainMenuTopMulitTitleObj MulitTitleObj;

    private SID _sid;

    public override void AwakeStage()
    {
        base.AwakeStage();

        // 主選單Panel
        _mainMenuController = (MainMenuController)StageManager.GetStage(SID.MainMenuController);
        // On failure, AwakeStage returns before UserSimpleInfo.Initial, so no player info or
        // listeners are set up.
        if (_mainMenuController == null)
        {
            DebugEx.LogError("MainMenuTop : TeamEditorController is Not Find");
            return;
        }
        UserSimpleInfo.Initial();
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        // > 善後, 避免 RC 無法隱藏 TopBar
        if( (int)param[0]==(int)SID.RemoteConsoleController) yield break;

        _sid = (SID)param[0];
        ChangeTopObjsState();
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();
        UserSimpleInfo.Delete();
    }

    private void ChangeTopObjsState()
    {
        switch (_sid)
        {
            // PVP: the multi-title replaces the player info, and the seal item is placed at x 46.
            // The default case places it at x 150, so each case sets its own positions.
            case SID.PVPPageController:
                UserSimpleInfo.gameObject.SetActive(false);
                MulitTitleObj.gameObject.SetActive(true);
                MulitTitleObj.SetTitle(_sid);
                ShowTopBarObj(TopBarObj.TopBarReturnObj, TopBarObj.TopBarSealObj,
                                       TopBarObj.TopBarMoneyObj, TopBarObj.TopBarGoldObj,
                                       TopBarObj.TopBarTeachObj);
                GetTopBarObj(TopBarObj.TopBarSealObj).transform.localPosition = new UnityEngine.Vector3(46f, 366f, 0f);
                break;

            case SID.WarController:
                UserSimpleInfo.gameObject.SetActive(false);
                MulitTitleObj.gameObject.SetActive(false);
                ShowTopBarObj(TopBarObj.TopBarReturnObj, TopBarObj.TopBarQuantityObj, TopBarObj.TopBarFoodObj,
                                       TopBarObj.TopBarMoneyObj, TopBarObj.TopBarGoldObj,
                                       TopBarObj.TopBarTeachObj);
                
                GetTopBarObj(TopBarObj.TopBarFoodObj).transform.localPosition = new UnityEngine.Vector3(22f, 366f, 0f);
                break;

            // Any other SID gets player info plus stamina, seal and food, with fixed positions for
            // seal and food.
            default:
                UserSimpleInfo.gameObject.SetActive(true);
                MulitTitleObj.gameObject.SetActive(false);
                ShowTopBarObj(TopBarObj.TopBarStaminaObj, TopBarObj.TopBarSealObj, TopBarObj.TopBarFoodObj);
                GetTopBarObj(TopBarObj.TopBarSealObj).transform.localPosition = new UnityEngine.Vector3(150f, 366f, 0f);
                GetTopBarObj(TopBarObj.TopBarFoodObj).transform.localPosition = new UnityEngine.Vector3(472f, 366f, 0f);
                break;
        }
    }

    #region BarObjEvent

    // > 回上一頁
    public override void OnSendTopBarBackMessage()
    {
        // PVP: with BackTo set, only LeaveStage runs; without it, the main menu is also shown.
        // War: BackTo runs as a coroutine if set, otherwise the main menu is shown. Any other SID
        // does nothing.
        if (_sid == SID.PVPPageController)
        {
            if (_mainMenuController.PVPPagePanel.BackTo != null)
            {
                _mainMenuController.PVPPagePanel.LeaveStage();
            }
            else
            {
                _mainMenuController.PVPPagePanel.LeaveStage();
                CoroutineEx.StartCoroutine(MainMenuController.Show());
            }
            return;
        }
        else if (_sid == SID.WarController)
        {
            if (_mainMenuController.WarController.BackTo != null)
            {
                CoroutineEx.StartCoroutine(_mainMenuController.WarController.BackTo());
            }
            else
            {
                CoroutineEx.StartCoroutine(MainMenuController.Show());
            }
        }
    }

    // > 回主畫面
    public override void OnSendTopBarHomeMessage()
    {
        // Run serially, so the last scene is cleared before the main menu is shown.
        CoroutineEx.StartSerialRoutines(
            MainMenuController.ClearLastScene(), MainMenuController.Show());
    }

    // > 回教學
    public override void OnSendTopBarTeachMessage()
    {
        // Only the war and PVP stages have a tutorial step; for other SIDs the button does
        // nothing.
        if (_sid == SID.WarController)
        {
            GuideController.goTeachUI(Guide.TutorialStep.MAP_EXPLAIN, SID.WarController);
        }
        else if (_sid == SID.PVPPageController)
        { 
            GuideController.goTeachUI(Guide.TutorialStep.PVP_EXPLAIN, SID.PVPPageController); 
        }
    }

    #endregion
}
