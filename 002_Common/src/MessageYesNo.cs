/*
 * Two-button text message: the first content item is shown as text, and Enter or Cancel report
 * ENTER or CANCEL to the caller's callback, then clear the message.
 */
using Engine.Message;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class MessageYesNo : SBMessageObj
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

    public override void OnCancel()
    {
        Data.RunCallback(MessageEventType.CANCEL);
        MessageManager.ClearMessage();
    }
}
