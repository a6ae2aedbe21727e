/*
 * Enables the station building button only when the user's level reaches the threshold in
 * SBSettings.Const[6052], and shows a lock with the unlock-level text below it. The check runs on
 * every enable and is skipped while not connected to the server.
 */
using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;
using Engine;
using Common.Settings;
using Engine.Net;
using Common;
using Common.Data;
using DG.Tweening;

public class StationBuildingInfo : MonoBehaviour
{
    [Comment("建築元件", CommentType.Info)]
    public Button StationBuildingIcon;

    public Text _txtLV;

    public GameObject Lock;

    #region MonoBehaviour Functions

    private void OnEnable()
    {
        if (!NetManager.IsConnectToServer())
            return;

        bool isOpen = Datas.UserData.Level >= (int)SBSettings.Const[6052].Value ? true : false;
        StationBuildingIcon.interactable = isOpen;
        Lock.SetActive( !isOpen );
        if(!isOpen)
        {
        // 等級 {} 解鎖
        _txtLV.text = SBSettings.String[54001].Msg.ExCombineString( SBSettings.Const[6052].Value.ToString() ); 
        }
    }

    private void OnDisable()
    {

    }
    #endregion MonoBehaviour Functions

}
