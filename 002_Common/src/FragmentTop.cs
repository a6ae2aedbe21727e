/*
 * Top bar for the chip screen: Back hides the chip stage and Home opens the main menu.
 */
using UnityEngine;
using Engine.Stage;

public class FragmentTop : TopBar
{
    public override void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.FragmentController));
    }

    public override void OnSendTopBarHomeMessage()
    {
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }
}
