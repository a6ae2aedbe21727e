using UnityEngine;

public class GrantTop : TopBar
{
    GrantController _grantController;

    public override void AwakeStage()
    {
        base.AwakeStage();

        _grantController = (GrantController)Engine.Stage.StageManager.GetStage(SID.GrantController);
        if (_grantController == null)
        {
            DebugEx.LogError("GrantTop : GrantController is Not Find");
            return;
        }
    }

    /// <summary>
    /// 返回按鈕訊息回覆
    /// </summary>
    public override void OnSendTopBarBackMessage()
    {
        // In item status, or with an eater card picked, back cancels the chosen eater card instead
        // of closing the grant screen.
        if (_grantController.Status == GrantController.GrantStatus.EnhanceItem || _grantController.Status == GrantController.GrantStatus.SelectEater)
        {
            _grantController.OnCancelSelectEater();
        }
        else
        {
            CoroutineEx.StartCoroutine(Engine.Stage.StageManager.HideStage(SID.GrantController));
        }
    }

    /// <summary>
    /// HOME按鈕訊息回覆
    /// </summary>
    public override void OnSendTopBarHomeMessage()
    {
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }

    /// <summary>
    /// Guide按鈕訊息回覆
    /// </summary>
    public override void OnSendTopBarTeachMessage()
    {
        // Opens the grant explanation page and returns to the grant screen afterwards.
        GuideController.goTeachUI(Guide.TutorialStep.GOVERNMENT_GRANT_EXPLAIN, SID.GrantController);
    }
}
