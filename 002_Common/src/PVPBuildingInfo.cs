/*
 * Keeps a building's PVP reward marker in step with server data: enabling refreshes the marker and
 * subscribes to PVP info updates, and disabling unsubscribes. An update is applied only while
 * AllBuildStatus.PVPUpdate is set, and applying one clears that flag.
 */
using Common.Data;
using Engine.Net;
using UnityEngine;
using Engine.Utility;

public class PVPBuildingInfo : MonoBehaviour
{
    [HeavyDutyInspector.Comment("領取元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject PVPReceive = null;

    void OnEnable()
    {
        UpdateRewardIcon();
        AllBuildStatus.PVPInfo.AddListener(this, updateInfo);
    }

    void OnDisable()
    {
        AllBuildStatus.PVPInfo.RemoveListener(this, updateInfo);
    }

    //-------------------------------------

    public void UpdateRewardIcon()
    {
        // While offline the marker is left as it is.
        if (!NetManager.IsConnectToServer()) return;
        PVPReceive.gameObject.SetActive(Datas.PvpData.YesterdayRanklist.HasReward.Value);
    }

    private void updateInfo(Json obj)
    {
        if (obj == null) return;

        if (AllBuildStatus.PVPUpdate)
        {
            // The flag is cleared first, so later updates are ignored until something sets it
            // again.
            AllBuildStatus.PVPUpdate = false;

            Datas.PvpData.YesterdayRanklist.HasReward.Value = obj[0].BoolValue;
            AllBuildStatus.PVPTime = obj[1].IntValue;
            UpdateRewardIcon();
        }
    }
}
