/*
 * Handles the top bar's back, home and tutorial buttons while the enhance stage is up. AwakeStage
 * looks up the enhance controller stage once. The back handler reads that controller's status:
 * during food selection it only cancels that step, and otherwise it returns to the main menu or
 * the card editor and hides the enhance stage.
 */
using UnityEngine;
using Engine.Stage;
using Engine;

public class EnhanceTop : TopBar {
    /// <summary>
    /// 強化的主控制器
    /// </summary>
    private EnhanceController _enhanceController;
    public override void AwakeStage() {
        base.AwakeStage();
        _enhanceController = (EnhanceController)StageManager.GetStage(SID.EnhanceController);
        // On a failed lookup only an error is logged, and the field stays null for the later back
        // handler.
        if (_enhanceController == null) { DebugEx.LogError("EnhanceTop : EnhanceController is Not Find"); return; }
    }

    /// <summary>
    /// 按下返回鈕的監聽
    /// </summary>
    public override void OnSendTopBarBackMessage() {
        // While food is being chosen, back cancels that step and stays on the enhance stage.
        if (_enhanceController.Status == EnhanceController.EnhanceStatus.Food) {
           _enhanceController.OnCancelEater();
        } else {
            // A leading SID.NONE in the last-scene queue is replaced with the card editor before
            // the main menu shows, and the enhance stage is hidden after that show finishes.
            if (MainMenuController.LastSceneQueue.Count > 0 && MainMenuController.LastSceneQueue[0] == SID.NONE) {
                MainMenuController.LastSceneQueue[0] = SID.MainMenuCardEditor;
                CoroutineEx.StartSerialRoutines(MainMenuController.Show(), StageManager.HideStage(SID.EnhanceController));
            } else {
                // Here the card editor show and the enhance hide are started as separate routines,
                // so they are not ordered.
                CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.MainMenuCardEditor));
                CoroutineEx.StartSerialRoutines(StageManager.HideStage(SID.EnhanceController));
            } 
        }
    }

    /// <summary>
    /// 按下主頁鈕的監聽
    /// </summary>
    public override void OnSendTopBarHomeMessage() {
        // The last-scene record is cleared before the main menu is shown, in series.
        CoroutineEx.StartSerialRoutines(MainMenuController.ClearLastScene(), MainMenuController.Show());
    }

    /// <summary>
    /// 教學的按鈕的實作
    /// </summary>
    public override void OnSendTopBarTeachMessage()
    {
        GuideController.goTeachUI(Guide.TutorialStep.GOVERNMENT_ENHANCE_EXPLAIN, SID.EnhanceController);
    }
}
