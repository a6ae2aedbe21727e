/*
 * Reuses the confirm layout for a glove prompt: the label shows the first content item as text,
 * and Enter or Cancel go to the caller's callback instead of buying; Cancel also turns the glove
 * skip flag off.
 */
using static Common.Data.Datas;
using Engine.Message;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;

public class MessageConfirmGlove : MessageConfirm
{
    protected override void AwakeMessage()
    {
        UIName.text = Data.Content[0].ToString();
    }

    public override void OnSkipConfirm(Toggle toggle)
    {
        LoginData.IsSkipGloveConfirm = toggle.isOn;
    }

    public override void OnEnter()
    {
        Data.RunCallback(MessageEventType.ENTER);
        MessageManager.ClearMessage();
    }

    public override void OnCancel()
    {
        Data.RunCallback(MessageEventType.CANCEL);
        LoginData.IsSkipGloveConfirm = false;
        MessageManager.ClearMessage();
    }
}
