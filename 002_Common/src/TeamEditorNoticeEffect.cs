/*
 * Waits half a second after being shown, then removes the stage whose SID comes as the first
 * parameter.
 */
using Engine.Stage;
using System.Collections;
using UnityEngine;

/// <summary>
/// 已編輯球隊 提示
/// </summary>
public class TeamEditorNoticeEffect : BaseStage
{
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield return new WaitForSeconds(0.5f);

        yield return CoroutineEx.StartCoroutine(StageManager.RemoveStage((SID)param[0]));
    }
}
