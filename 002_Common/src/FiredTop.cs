/*
 * Top bar for the dismissal screen: back starts hiding the FiredController stage, and home starts
 * the main menu's Show coroutine.
 */
using Engine.Stage;

public class FiredTop : TopBar
{
    #region Implementation of ITopBarControlList

    //回得看標題
    public override void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.FiredController));
    }

    //回主畫面
    public override void OnSendTopBarHomeMessage()
    {
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }
    #endregion
}
