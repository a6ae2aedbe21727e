/*
 * Stage for the activity panel. Show covers the screen with a ball mask while the stage loads
 * asynchronously and removes the mask afterwards. ShowStage then refreshes the progress and brings
 * the panel to the top, and hiding the stage destroys it through StageManager.
 */
using UnityEngine;
using System.Collections;
using Engine.Stage;
using Engine.Resource;
using Engine.Audio;
using Engine.Utility;
using Main;

public class MainActivityController : BaseStage
{
    public MainActivityProgress MainProgress;

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        MainProgress.processProgress();
        this.transform.ExSetHighestOrder();
        yield break;
    }

    public override IEnumerator HideStage()
    {
        StageManager.DestoryStage(SID.MainActivityPanel);
        yield break;
    }

    public void Hide()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.MainActivityPanel));
    }

    /// <summary>
    /// 顯示活動頁面
    /// </summary>
    /// <returns></returns>
    public static IEnumerator Show()
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.MainActivityPanel));
        NetLoadMaskObj.Instance.HideMask();
    }
}
