/*
 * Market top bar: Back hides the market stage, whose HideStage destroys it and this bar; Home
 * shows the main menu.
 */
using Engine.Utility;
using Engine.Stage;

public class MarketTop : TopBar
{
    public override void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.MarketController));
    }

    public override void OnSendTopBarHomeMessage()
    {
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }
}
