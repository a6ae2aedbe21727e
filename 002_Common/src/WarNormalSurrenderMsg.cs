/*
 * Normal surrender dialog with a capture button. The capture check sends RID197. Status 0 opens
 * WarCaptureConfirmMsg with the capture data, the cost and this dialog. Status 11 goes straight to
 * Capture, which sends RID198. On success Capture shows a cage on every captured entry and
 * disables the buttons.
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

    public class WarNormalSurrenderMsg : WarSurrenderMsg
{
    [Comment("收押按鈕", CommentType.Info)]
    public GrayButtonWithChildren UICaptureBtn;

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Place 1 marks this as the normal surrender case. The capture variants use 2.
        Place = 1;
        UITitle.text = SBSettings.String[17451].Msg;
        yield return CoroutineEx.StartCoroutine(base.ShowStage(fromSid, param));
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarNormalSurrenderMsg));
    }

    protected override void DisableBtns()
    {
        base.DisableBtns();
        UICaptureBtn.EnableButton = false;
    }

    public void OnCapture()
    {
        CoroutineEx.StartCoroutine(CheckCapture());
    }

    /// <summary>
    /// A null result stops the flow after logging. Statuses other than 0 and 11 end it silently.
    /// </summary>
    private IEnumerator CheckCapture()
    {
        DebugEx.Log("SendRID197 : 檢查是否有收押武將");
        var req = new RID197Request();
        yield return NetManager.Send(req);
        if (req.Result == null) // Error Handle
        {
            DebugEx.LogError("rid197 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid197回傳資料: status:", req.Status, "data:", req.Result.ToString());
        switch(req.Status)
        {
            case 0:
                yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarCaptureConfirmMsg, new object[] { req.Result["capture"], req.Result["capture_cost"], this }));
                break;
            case 11:
                yield return CoroutineEx.StartCoroutine(Capture());
                // CAPTIVE_UPDATE is sent only on this direct path. The confirm path does not send
                // it here.
                WarData.WarEvent.DispatchCallback(UpdateWarDataType.CAPTIVE_UPDATE);
                break;
            default:
                yield break;

        }
    }

    /// <summary>
    /// Public because WarCaptureConfirmMsg calls it on its stored reference.
    /// </summary>
    public IEnumerator Capture()
    {
        DebugEx.Log("SendRID198 : 收押武將");
        var req = new RID198Request();
        yield return NetManager.Send(req);
        if (req.Result == null) // Error Handle
        {
            DebugEx.LogError("rid198 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid198回傳資料: status:", req.Status, "data:", req.Result.ToString());
        
        if (req.Status == 0)
        {
            // _captures is iterated in full, so every listed entry gets its cage.
            for (int i = 0; i < _captures.Count; i++)
            {
                CaptureInfo captureInfo = _captures[i].ExBindComponent<CaptureInfo>();
                captureInfo.ShowCage = true;
            }
            DisableBtns();
        }
        else
        {
            // Only status 11 gets a fixed message. Any other failing status passes an empty string
            // to ShowNetErrorMsg.
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "無人可收押，錯誤";
                    break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
    }
}
