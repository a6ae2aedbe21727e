/*
 * Capture-flavoured surrender dialog: it sets Place to 2 and its own title, runs the base display
 * and then removes its stage.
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

    public class WarCaptureSurrenderMsg : WarSurrenderMsg
{
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Place = 2;
        UITitle.text = SBSettings.String[17452].Msg;
        yield return CoroutineEx.StartCoroutine(base.ShowStage(fromSid, param));
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarCaptureSurrenderMsg));
    }
}
