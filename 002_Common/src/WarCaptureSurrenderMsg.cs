using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.Message;
using Engine.Render;
using Engine.Stage;
using Engine.Tools;
using Engine.Net;
using Common.Data.Datas;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;
using Common.Managers;
using Common.Settings;
using Common.Players;
using Common.Tools.New;
using Common.Common.Players.Enums;
using Common.Common.Datas;
using Common.Common.Settings;
using Common.Common.Managers;
using HeavyDutyInspector;
using Common.Misc;
using Common.Misc.New;
using Common.Players.EquipSkills;
using Common.ExtensionMethod;

    /// <summary>
    /// Surrender screen for the capture placement. Place 2 and its own title.
    /// </summary>
    public class WarCaptureSurrenderMsg : WarSurrenderMsg
{
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Place = 2;
        UITitle.text = SBSettings.String[17452].Msg;
        // The stage is removed only after the base flow returns.
        yield return CoroutineEx.StartCoroutine(base.ShowStage(fromSid, param));
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarCaptureSurrenderMsg));
    }
}
