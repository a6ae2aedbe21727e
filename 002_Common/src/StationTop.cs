/*
 * Top bar of the station stage that shows the title and the remaining explore time. The time is
 * kept current through a user-data callback for extra explore time. The Back and Home buttons find
 * the object at Canvas/StationController and forward to its StationMainController.
 */
using System;
using Common;
using Common.Data;
using Common.Settings;
using UnityEngine;
using Engine.Net;
using Engine.Resource;
using Engine.Stage;
using Engine.Utility;
using UnityEngine.UI;
using Engine;

public class StationTop : TopBar {
    public Text _txtTIme;

    public Text _txtTitle;

    private string _StationControllerName = "Canvas/StationController";

   
    public override void AwakeStage()
	{
		base.AwakeStage();
	}

	private void OnEnable()
    {

        // The time label and the subscription are set up only while connected to the server.
        if (!NetManager.IsConnectToServer())
            return;
        // 剩餘時間
        _txtTIme.text = DateTimeEx.GetMinSecFormaBySec( Datas.UserData.ExploreDuration, "{m}:{s}");

        _txtTitle.text = SBSettings.String[54000].Msg;

        // Subscribed here and removed in OnDisable under the same connection check.
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.EXPLORE_EXTRA_TIME, OnUpdateExploreDuration);
    }
	
	private void OnDisable()
    {
        if (!NetManager.IsConnectToServer())
            return;
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.EXPLORE_EXTRA_TIME, OnUpdateExploreDuration);
    }

    /// <summary>
    /// Response Time text
    /// </summary>
    /// <param name="param"></param>
    public void OnUpdateExploreDuration(object[] param = null)
    {
        // Re-reads ExploreDuration and formats it as minutes and seconds; the event parameters are
        // not used.
        _txtTIme.text = DateTimeEx.GetMinSecFormaBySec(Datas.UserData.ExploreDuration, "{m}:{s}");
    }
    
    public override void OnSendTopBarBackMessage()
    {
        // Requires a GameObject at that path that carries a StationMainController.
        GameObject.Find ( _StationControllerName ).GetComponent<StationMainController> ().Back();
    }
    
    public override void OnSendTopBarHomeMessage()
    {
        GameObject.Find ( _StationControllerName ).GetComponent<StationMainController> ().BackHome();
    }
}
