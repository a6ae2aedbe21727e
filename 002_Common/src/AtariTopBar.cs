/*
 * Top-bar buttons for the Atari stage. Back removes the stage; home also destroys the
 * BookController stage and shows the main menu; the help button opens the explain window.
 */
using Engine.Stage;

//寶鄉 - TopBar
public class AtariTopBar : TopBar
{
    public override void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.AtariController));
    }

    public override void OnSendTopBarHomeMessage()
    {
        //返回 首頁
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.AtariController));
        StageManager.DestoryStage(SID.BookController);
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }

    public override void OnSendTopBarTeachMessage()
    {
        AtariController.OpenExplainMsg();
    }
}
