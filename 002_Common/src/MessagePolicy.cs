/*
 * Text message with a single Enter button that reports ENTER to the caller's callback before
 * clearing the message.
 */
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MessagePolicy : SBMessageObj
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

    protected override IEnumerator ShowMessage()
    {
        // After the base show step returns, the text under Content/ScrollRoundPanel is moved back
        // to local position zero.
        yield return CoroutineEx.StartCoroutine(base.ShowMessage());
        GameObject content = transform.ExBindGameObject("Content/ScrollRoundPanel/Text");
        content.transform.localPosition = new Vector3(0, 0, 0);
    }
}
