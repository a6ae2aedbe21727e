/*
 * Runs the PVP page as a stage. ShowStage and battle returns in RestoreStage both lead to IntoPVP,
 * which prepares the main PVP view, shows it, hides the rank view and hooks the app pause and
 * restore events; HideStage unhooks them. _backTo and _open hold one pending "go back" callback
 * and the bool passed to it. OnOpenRank and SetBackFuntion set it, and LeaveStage or closing the
 * reward list runs it once and clears it. Child panels call ShowPVPRewardList and ShowPVPReward to
 * toggle their popups.
 */
using Common.Data;
using Common.Settings;
using Engine.Stage;
using Guide;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using HeavyDutyInspector;

public class PVPPageController : BaseStage
{
    #region NGUI設定檔
    [Comment("校場主頁")]
    public PVPController PvpController;
    [Comment("侵略排行獎勵")]
    public PVPRankController PvpRankController;
    [Comment("獎勵列表")]
    public PVPRewardList PVPRewardList;
    [Comment("達成連勝獎勵")]
    public PVPReward PVPReward;
    [Comment("校場建築狀態控制器")]
    public PVPBuildingInfo PVPBuildControl;
    #endregion
    #region 內部全域變數

    /// <summary>
    /// Pending return action, run at most once by LeaveStage or ShowPVPRewardList(false), then set
    /// to null.
    /// </summary>
    private Action<bool> _backTo;
    /// <summary>
    /// Argument handed to _backTo when it runs; reset with it by IntoPVP and ShowPVPRewardList.
    /// </summary>
    private bool _open = false;
    #endregion

    public Action<bool> BackTo
    {
        get { return _backTo; }
    }

    public override IEnumerator RestoreStage(SID fromSid, object[] param)
    {
        // Only the two battle screens get special handling; any other source falls through to a
        // plain ShowStage.
        if (fromSid.Equals(SID.BattleGameController) || fromSid.Equals(SID.BattleReduceResultPanel))
        {


            // From the battle controller the whole page is rebuilt first and the focus item is
            // switched. From the result panel the page is not rebuilt, and only AfterBattle runs.
            if (fromSid.Equals(SID.BattleGameController))  //win or lose
            {
                yield return CoroutineEx.StartCoroutine(ShowStage(fromSid, param));
                yield return CoroutineEx.StartCoroutine(PvpController.SwitchFocusItem());
            }

            PvpController.AfterBattle();
            yield break;

        }
        yield return CoroutineEx.StartCoroutine(ShowStage(fromSid, param));
    }

    public override void AwakeStage()
    {
        base.AwakeStage();
        // The page stays hidden after awake until ShowStage or IntoPVP activates it.
        gameObject.SetActive(false);
    }

    private void WhenAppPasue()
    {
        Debug.Log("PVP APP Pasue");
        // The reward tip is only requested while a server connection exists, so pausing offline
        // does nothing but log.
        if (Engine.Net.NetManager.IsConnectToServer())
        {
            MainControl.Instance.AskRewardTip();
        }
    }

    private void WhenAppRestore()
    {
        Debug.Log("PVP APP Restore");
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        // Matches the subscriptions made in IntoPVP, so a hidden page no longer reacts to app
        // pause or restore.
        ApplicationEx.OnAppPause -= WhenAppPasue;
        ApplicationEx.OnAppRestore -= WhenAppRestore;
        yield break;
    }

    /// <summary>
    /// 開啟PVP選單
    /// </summary>
    public void OnOpenPVPMain(bool bShow = true)
    {
        // The bShow argument is not read; this always runs the full IntoPVP entry.
        CoroutineEx.StartCoroutine(IntoPVP());
    }
    /// <summary>
    /// 進入PVP頁面
    /// </summary>
    public IEnumerator IntoPVP()
    {
        // Entering the main view drops any pending back action, so a back press from here goes to
        // LeaveStage's else branch.
        _backTo = null;
        _open = false;
        // The page is activated only after PvpController.IntoPVPStage has finished.
        yield return CoroutineEx.StartCoroutine(PvpController.IntoPVPStage());
        PvpController.gameObject.SetActive(true);
        PvpRankController.gameObject.SetActive(false);
        gameObject.SetActive(true);
        // Puts the page back at its parent's origin each time it is entered.
        transform.localPosition = Vector3.zero;
        // These are removed before being added on every entry, so repeated entries keep
        // one handler each.
        ApplicationEx.OnAppPause -= WhenAppPasue;
        ApplicationEx.OnAppRestore -= WhenAppRestore;
        ApplicationEx.OnAppPause += WhenAppPasue;
        ApplicationEx.OnAppRestore += WhenAppRestore;
    }
    /// <summary>
    /// 開啟侵略排行
    /// </summary>
    public void OnOpenRank()
    {
        this.PvpController.gameObject.SetActive(false);
        this.PvpRankController.gameObject.SetActive(true);

        //返回頁面為PVP首頁
        this._backTo = OnOpenPVPMain;
        // The back action is OnOpenPVPMain, which reruns IntoPVP and so returns from the rank view
        // to the main view.
        this._open = true;
    }
    /// <summary>
    /// 開啟連勝獎勵列表
    /// </summary>
    /// <param name="show"></param>
    public void ShowPVPRewardList(bool show)
    {
        PVPRewardList.gameObject.SetActive(show);
        // Only closing the list consumes the back action; opening it leaves a pending action in
        // place.
        if (!show && _backTo != null)
        {
            _backTo(_open);
            _backTo = null;
            _open = false;
        }
    }
    /// <summary>
    /// 開啟連勝獎勵畫面
    /// </summary>
    /// <param name="show"></param>
    public void ShowPVPReward(bool show)
    {
        PVPReward.gameObject.SetActive(show);

        // Closing the combo reward popup is the point where the PVP guide mission gets checked.
        if (!show)
        {
            GuideMission.checkGuideMisstion(Guide.TutorialStep.MISSION_PVP, true);
        }

    }

    /// <summary>
    /// Overwrites any pending back action rather than queuing a second one.
    /// </summary>
    public void SetBackFuntion(Action<bool> fun, bool open = false)
    {
        _backTo = fun;
        _open = open;
    }

    /// <summary>
    /// 離開頁面
    /// </summary>
    public void LeaveStage()
    {
        // With a pending action, leaving returns to that view. With none, the page stays as it is
        // and only the building's reward icon is refreshed.
        if (_backTo != null)
        {
            _backTo(_open);
            _backTo = null;
        }
        else
        {
            PVPBuildControl.UpdateRewardIcon();
        }
    }
    /// <summary>
    /// 進入頁面
    /// </summary>
    /// <param name="fromSid"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {

        // IntoPVP also clears this; clearing it here as well keeps the back state empty during the
        // tutorial check.
        _backTo = null;
        // The explanation tutorial opens only while the user has not yet recorded the PVP_EXPLAIN
        // step.
        if (!Datas.UserData.hasTutorialStep(TutorialStep.PVP_EXPLAIN))
        {
            GuideController.goTeachUI(TutorialStep.PVP_EXPLAIN, SID.PVPPageController);
        }

        MainControl.LogScreen(SID.PVPPageController.ToString());
        yield return CoroutineEx.StartCoroutine(IntoPVP());

    }


    /// <summary>
    /// 呼叫主地圖上校場顯出校場
    /// </summary>
    /// <returns></returns>
    public static IEnumerator Show()
    {
        // Static entry used from the main map; it asks MainMenuController to show this stage with
        // no parameters.
        return MainMenuController.ShowTheme(SID.PVPPageController, null);

    }

}
