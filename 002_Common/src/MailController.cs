/*
 * Runs the mail stage: Show loads it under a loading mask, AwakeStage registers its top bar as a
 * separate stage, and HideStage destroys both. RewardData is a static observer holding the reward
 * rows, so the list outlives any one page and is shared between them.
 */
using Engine;
using Engine.Datas;
using Engine.Net;
using Engine.Stage;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailController : BaseStage
{
    /// <summary>
    /// 訊息Top
    /// </summary>
	[Comment("訊息Top", CommentType.Info)]
    public BaseStage MailTop;

    /// <summary>
    /// One mail reward row: Id is the mail id, Time is already formatted text, HasGot marks a
    /// claimed row and Items holds the rewards.
    /// </summary>
    public class RewardRow
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SubName { get; set; }
        public string Time { get; set; }
        public bool HasGot { get; set; }
        public IResourceItem[] Items { get; set; }
    }
    private static ValueObserver<List<RewardRow>> _rewardData = new ValueObserver<List<RewardRow>>(new List<RewardRow>());
    public static ValueObserver<List<RewardRow>> RewardData
    {
        get
        {
            return _rewardData;
        }
    }

    public override void AwakeStage()
    {
        StageManager.BindStage(SID.MailTop, MailTop);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Brings the stage to the top of the draw order when shown.
        transform.ExSetHighestOrder();
        MainControl.LogScreen(SID.MailController.ToString());
        yield break;
    }

    public override IEnumerator HideStage()
    {
        // Both the top bar and this stage are destroyed, so the next Show builds them again.
        StageManager.DestoryStage(SID.MailTop);
        StageManager.DestoryStage(SID.MailController);
        yield break;
    }

    public static IEnumerator Show()
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return StageManager.AddStageAsync(SID.MailController).StartCoroutine();
        NetLoadMaskObj.Instance.HideMask();
    }

    public static IEnumerator Hide()
    {
        yield return StageManager.HideStage(SID.MailController).StartCoroutine();
    }
}
