/*
 * Routes the top bar's back, home and teach buttons to the CorpsControl found at
 * Canvas/CorpsController, and shows or hides the teach icon on request.
 */
using UnityEngine;
using Engine;
using Engine.Datas;
using Engine.Utility;
using Common.Settings;
using Common.Players;

public class CorpsTop : TopBar
{

    private string _corpsControllerName = "Canvas/CorpsController";

    public override void AwakeStage()
    {
        base.AwakeStage();
    }

    public override void OnSendTopBarBackMessage()
    {
        // The controller is looked up by path on every press, so an object with CorpsControl must
        // be at that path when the button is used.
        GameObject.Find(_corpsControllerName).GetComponent<CorpsControl>().Back();
    }


    public override void OnSendTopBarHomeMessage()
    {
        GameObject.Find(_corpsControllerName).GetComponent<CorpsControl>().BackHome();
    }
    public override void OnSendTopBarTeachMessage()
    {
        GameObject.Find(_corpsControllerName).GetComponent<CorpsControl>().ShowIncomeMsg();
    }

    public void OnShowTeachIcon(bool shoeMode)
    {
        Objs[TopBarObj.TopBarTeachObj].gameObject.SetActive(shoeMode);
    }
}
