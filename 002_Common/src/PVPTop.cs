/*
 * Top bar for the PVP page: back runs PVPPageController.LeaveStage, home hides the page, and teach
 * does nothing.
 */
using UnityEngine;
using Common;
using HeavyDutyInspector;

public class PVPTop : TopBar
{

    #region NGUI設定檔
    [Comment("頁數顯示控制", HeavyDutyInspector.CommentType.None)]
    public PVPPageController PvpPageController;
    #endregion


    public override void AwakeStage()
    {
        base.AwakeStage();
        // The inspector reference is replaced by the registered stage, so the field always
        // reflects StageManager.
        PvpPageController = (PVPPageController)Engine.Stage.StageManager.GetStage(SID.PVPPageController);
        if (PvpPageController == null)
        {
            DebugEx.LogError("PVPTop : PVPController is Not Find");
            return;
        }
    }

    public override void OnSendTopBarBackMessage()
    {
        PvpPageController.LeaveStage();
    }

    public override void OnSendTopBarHomeMessage()
    {
        // Only deactivates the page; it does not go through HideStage or LeaveStage.
        PvpPageController.gameObject.SetActive(false);
    }

    public override void OnSendTopBarTeachMessage()
    {        
        
    }
}
