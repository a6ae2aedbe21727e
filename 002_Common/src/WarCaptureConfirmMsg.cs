/*
 * Confirmation dialog in the capture flow. CheckCapture opens it, passing the surrender dialog
 * that started it as param[2]. Choosing Replace asks a yes/no question, and on ENTER it waits for
 * that dialog's Capture before setting Cancel.
 */
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.Message;
using Engine.Stage;
using Engine.Net;
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
using HeavyDutyInspector;

    public class WarCaptureConfirmMsg : WarSurrenderMsg
{
    [Comment("取代按鈕", CommentType.Info)]
    public GrayButtonWithChildren UIReplaceBtn;
    private WarNormalSurrenderMsg _warNormalSurrenderMsg;

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Place = 2;
        UITitle.text = SBSettings.String[17453].Msg;
        // The dialog is stored before the base call because the replace button can be pressed
        // while base.ShowStage is still running.
        _warNormalSurrenderMsg = (WarNormalSurrenderMsg)param[2];
        yield return CoroutineEx.StartCoroutine(base.ShowStage(fromSid, param));
        // The stage removes itself once the base display coroutine finishes.
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarCaptureConfirmMsg));
    }

    protected override void DisableBtns()
    {
        base.DisableBtns();
        UIReplaceBtn.EnableButton = false;
    }

    public void OnReplace()
    {
        MessageData data = new MessageData(MID.MessageConfirmYesNo, SBSettings.String[17414].Msg);
        data.AddCallback(MessageEventType.ENTER, (object[] x) => 
        {
            CoroutineEx.StartCoroutine(Replace());
        });
        MessageManager.AddMessage(data);
    }

    /// <summary>
    /// Cancel is set only after Capture completes, whatever status the server returned.
    /// </summary>
    private IEnumerator Replace()
    {
        yield return CoroutineEx.StartCoroutine(_warNormalSurrenderMsg.Capture());
        Cancel = true;
    }
    public void  playClose()
    {
        Animator ani = this.gameObject.GetComponent<Animator>();
        ani.Play("War_Capture@up");
    }
}
