/*
 * Places the door stage's top bar items and routes the bar's back, home and help buttons to
 * DoorController and the door tutorial. The controller is fetched from StageManager once, in
 * AwakeStage.
 */
using Engine.Stage;
using HeavyDutyInspector;
using UnityEngine;

public class DoorTopBar : TopBar
{
    private DoorController _doorController;

    public override void AwakeStage()
    {
        base.AwakeStage();

        _doorController = (DoorController)StageManager.GetStage(SID.DoorController);

        // The money, stamina and collect items are moved to fixed local positions after the base
        // setup runs.
        GetTopBarObj(TopBarObj.TopBarMoneyObj).transform.localPosition = new Vector3(395f, 362f, 0f);
        GetTopBarObj(TopBarObj.TopBarStaminaObj).transform.localPosition = new Vector3(66f, 366f, 0f);
        GetTopBarObj(TopBarObj.TopBarCollectObj).transform.localPosition = new Vector3(591f, 362f, 0f);
    }

    public override void OnSendTopBarBackMessage()
    {
        _doorController.Back();
    }

    public override void OnSendTopBarHomeMessage()
    {
        _doorController.BackHome();
    }

    public override void OnSendTopBarTeachMessage()
    {
        GuideController.goTeachUI(Guide.TutorialStep.DOOR_EXPLAIN, SID.DoorController);
    }
}
