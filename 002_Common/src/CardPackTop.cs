/*
 * Top bar for the card pack stage. It looks up the CardPackController stage when the bar wakes,
 * and it turns back, home and help presses into main-menu or tutorial moves.
 */
using UnityEngine;

public class CardPackTop : TopBar
{
    private CardPackController _cardPackController;

    public override void AwakeStage() 
    {
        base.AwakeStage();
        // If the stage is missing, the error is only logged and _cardPackController stays null.
        _cardPackController = (CardPackController)Engine.Stage.StageManager.GetStage(SID.CardPackController);
		if(_cardPackController == null)
		{
			DebugEx.LogError("CardPackTop : CardPackController is Not Find");
		    return;
		}
    }

    public override void OnSendTopBarBackMessage()
    {
        // Shows the main menu first and then hides the card pack stage, one routine after the
        // other.
        CoroutineEx.StartSerialRoutines(MainMenuController.Show(), Engine.Stage.StageManager.HideStage(SID.CardPackController));
    }

    public override void OnSendTopBarHomeMessage()
    {
        // Clears the last scene before showing the main menu.
        CoroutineEx.StartSerialRoutines(MainMenuController.ClearLastScene(), MainMenuController.Show());
    }

    public override void OnSendTopBarTeachMessage()
    {
        GuideController.goTeachUI(Guide.TutorialStep.BUILD518_EXPLAIN, SID.CardPackController);
    }
}
