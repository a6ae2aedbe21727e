/*
 * Card count widget. It shows "owned / max slots" from PlayerData and UserData and recomputes the
 * text on every PACKET user event between Initial and Delect.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.Datas;


using HeavyDutyInspector;

public class TopBarQuantityObj : BaseTopBarObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarQuantityObj; } }

    [HeavyDutyInspector.Comment("所有卡片數量/最大卡片數量")]
    public Text CardPacketInfo;
    
    public override void Initial()
    {
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.PACKET, OnReset);
    }

    public override void Delect()
    {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.PACKET, OnReset);
    }

    public override void ResetObj()
    {
        if (CardPacketInfo == null) { return; }
        int maxCardNum = UserData.MaxCardSlot;
        int currentCardNum = PlayerData.GetPlayerNum;
        CardPacketInfo.text = string.Format("{0} / {1}", currentCardNum, maxCardNum);
    }

    /// <summary>
    /// Event arguments are ignored. Every PACKET event simply rebuilds the text, so no change tip
    /// is shown.
    /// </summary>
    public void OnReset(object[] param)
    {
        ResetObj();
    }
}
