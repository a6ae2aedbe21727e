/*
 * Top bar for the mail stage: back hides the mail stage, and home shows the main menu.
 */
using UnityEngine;

public class MailTop : TopBar
{
    public override void OnSendTopBarBackMessage()
    {
        MailController.Hide().StartCoroutine();
    }
    public override void OnSendTopBarHomeMessage()
    {
        MainMenuController.Show().StartCoroutine();
    }
}
