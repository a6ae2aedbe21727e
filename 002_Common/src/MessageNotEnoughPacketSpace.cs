/*
 * Shows a text message with three choices. Each button first reports its choice to the caller's
 * callback, then starts the matching screen (space-expansion store, enhance or fire) and clears
 * the message.
 */
using Common.Data;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Message;

public class MessageNotEnoughPacketSpace : SBMessageObj
{
    [Comment("訊息內容", CommentType.Info)] public Text Contect;

    protected override void AwakeMessage()
    {
        Contect.text = (string) Data.Content[0];
    }

    public void OnAddPacket()
    {
        Data.RunCallback(MessageEventType.SELECT_1);
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.EX_PACKET_SPACE));
        MessageManager.ClearMessage();
    }

    public void OnEnhance()
    {
        Data.RunCallback(MessageEventType.SELECT_2);
        // Enhance is started through StartSerialRoutines rather than StartCoroutine, and is given
        // an empty string.
        CoroutineEx.StartSerialRoutines(EnhanceController.Show(string.Empty));
        MessageManager.ClearMessage();
    }

    public void OnFired()
    {
        Data.RunCallback(MessageEventType.SELECT_3);
        CoroutineEx.StartCoroutine(FiredController.Show());
        MessageManager.ClearMessage();
    }
}
