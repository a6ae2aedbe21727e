/*
 * Shows the season building's sign-up status picture and its reward marker. On enable it draws
 * from the status cached in AllBuildStatus and then listens to SeasonInfo. An update is applied
 * only while SeasonUpdate is set, and applying it clears the flag. It copies status, time and
 * reward flag from the received JSON and redraws.
 */
using System;
using UnityEngine;
using HeavyDutyInspector;
using Common.Data;
using Common;
using Engine.Utility;

public class SeasonBuildingInfo: MonoBehaviour 
{
    public static int SeasonStatusSignUp    = 1;
    public static int SeasonStatusEnd       = 2;

    public static int SeasonStatusInGame;

    [Comment("領取元件")]
    public GameObject SeasonReceive;
    [Comment("狀態元件")]
    public GameObject[] SeasonStatus;

    void OnEnable()
    {
        SetSignUpPic(AllBuildStatus.SeasonSignUpStatus);
        SeasonReceive.gameObject.SetActive(Datas.SeasonData.YestodayRanklist.HasReward.Value);
        AllBuildStatus.SeasonInfo.AddListener(this, updateInfo);
    }

    void OnDisable()
    {
        // Removing the listener here stops updates from reaching a disabled object.
        AllBuildStatus.SeasonInfo.RemoveListener(this, updateInfo);
    }

    /// <summary>
    /// Hides every status object, then shows the one at iStatus - 1. Status 1 shows element 0, and
    /// status 0 leaves all of them hidden.
    /// </summary>
    public void SetSignUpPic(int iStatus)
    {
        Array.ForEach(SeasonStatus, (c) => c.SetActive(false));
        if (iStatus != 0)
        {
            SeasonStatus[iStatus - 1].SetActive(true);
        }
    }

    void updateInfo(Json obj)
    {
        if (obj == null)
        {
            return;
        }

        if (AllBuildStatus.SeasonUpdate)
        {
            AllBuildStatus.SeasonUpdate = false;
            // In the JSON, obj[0][0] is the sign-up status, obj[0][1] is the reward flag and
            // obj[1] is the time.
            AllBuildStatus.SeasonSignUpStatus = obj[0][0].IntValue;
            AllBuildStatus.SeasonTime = obj[1].IntValue;
            SetSignUpPic(AllBuildStatus.SeasonSignUpStatus);
            Datas.SeasonData.YestodayRanklist.HasReward.Value = obj[0][1].BoolValue;
            SeasonReceive.gameObject.SetActive(Datas.SeasonData.YestodayRanklist.HasReward.Value);
        }
    }
}
