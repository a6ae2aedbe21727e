/*
 * Season variant of the top bar. It forwards back and home presses to the SeasonController stage,
 * which it looks up once in AwakeStage, and reopens the season explanation tutorial on teach.
 */
using Engine;
using UnityEngine;

/// <summary>
/// 季賽Top控制器
/// </summary>
public class SeasonTopBar : TopBar
{
    private SeasonController _seasonController;

    #region BaseStage

    public override void AwakeStage()
    {
        base.AwakeStage();
        // The controller must already be registered under SID.SeasonController when this runs, or
        // the later Back and BackHome calls have nothing to reach.
        _seasonController = (SeasonController)Engine.Stage.StageManager.GetStage(SID.SeasonController);
    }

    public override void OnSendTopBarBackMessage()
    {
        _seasonController.Back();
    }
    public override void OnSendTopBarHomeMessage()
    {
        _seasonController.BackHome();
    }
    public override void OnSendTopBarTeachMessage()
    {
        GuideController.goTeachUI(Guide.TutorialStep.SEASON_EXPLAIN, SID.SeasonController);
    }

    #endregion
}
