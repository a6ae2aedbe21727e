/*
 * Top bar for the war screens. Back runs the WarController's BackTo delegate when one is set and
 * otherwise hides the WarController stage. Home always hides that stage.
 */
using Engine;
using Engine.Stage;

/// <summary>
/// Purpose: 寫入批次命令按鈕功能於TopBar
/// </summary>
public class WarTop : TopBar
{
    private WarController _warController;

    public override void AwakeStage()
    {
        base.AwakeStage();

        _warController = (WarController) StageManager.GetStage(SID.WarController);
        if (_warController == null)
        {
            DebugEx.LogError("WarTop : WarController is Not Find");
            return;
        }
    }

    public override void OnSendTopBarBackMessage()
    {
        // A set BackTo lets the controller pick the return step; without it, Back acts like Home.
        if (_warController.BackTo != null)
        {
            CoroutineEx.StartCoroutine(_warController.BackTo());
        }
        else
        {
            CoroutineEx.StartCoroutine(StageManager.HideStage(SID.WarController));
        }
    }

    public override void OnSendTopBarHomeMessage()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.WarController));
    }

    public override void OnSendTopBarTeachMessage()
    {
    }
}
