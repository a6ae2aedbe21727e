/*
 * One-button text message: the first content item is shown as text, and Enter reports ENTER to the
 * caller's callback before closing.
 */
using Engine.Message;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class MessageYes : SBMessageObj
{
    [Comment("訊息內容", CommentType.Info)] public Text Contect;

    protected override void AwakeMessage()
    {
        Contect.text = (string) Data.Content[0];
    }

    public override void OnEnter()
    {
        Data.RunCallback(MessageEventType.ENTER);
        MessageManager.ClearMessage();
    }
}
