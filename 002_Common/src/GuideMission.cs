/*
 * Tracks the guide missions that follow the tutorial, in the order of guideMissionList, and
 * records each completed one on the server and in user data. checkGuideMisstion does nothing
 * unless the given step is the user's current mission step, and the last entry also records
 * MISSION_COMPLETE.
 */
using UnityEngine;
using System;
using System.Collections;
using Common.Settings;
using static Common.Data.Datas;
using Engine.Net;

public class GuideMission : MonoBehaviour
{
    public static Guide.TutorialStep[] guideMissionList = new Guide.TutorialStep[] { 
        Guide.TutorialStep.MISSION_DOOR,
        Guide.TutorialStep.MISSION_BUILD518,
        Guide.TutorialStep.MISSION_GOVERNMENT,
        Guide.TutorialStep.MISSION_MAP,
        Guide.TutorialStep.MISSION_PVP, 
        Guide.TutorialStep.MISSION_SEASON
    };

    public static void checkGuideMisstion(Guide.TutorialStep step, bool value = true)
    {
        if (UserData.GuideMissionStep != step)
        {
            return;
        }
        string str = missionCompleteStr((int)step);

        // Non-final missions are saved and announced, and closing the message returns to the main
        // menu when value is true.
        if (guideMissionList[guideMissionList.Length - 1] != step)
        {
            CoroutineEx.StartCoroutine(GoToSaveGuideFlag(step));
            CommonMessage.createOkUI(str, x =>
            {
                if (value)
                {
                    CoroutineEx.StartCoroutine(MainMenuController.Show());
                }
            });
        }
        else
        {
            if (UserData.hasTutorialStep(Guide.TutorialStep.MISSION_COMPLETE))
                return;

            // Final mission: two messages in a row, with both flags saved in order, the step
            // first.
            CommonMessage.createOkUI(str, x => { CommonMessage.createOkUI(SBSettings.String[30030].Msg, null); });
            CoroutineEx.StartSerialRoutines(GoToSaveGuideFlag(step), GoToSaveGuideFlag(Guide.TutorialStep.MISSION_COMPLETE));
        }
    }
		
    private static string missionCompleteStr(int step)
    {
        // Message IDs follow the step values: step 103 gives string 30043.
        int baseID = (30041 + (step - 101));
        string guideType = SBSettings.String[baseID].Msg;
        string str = SBSettings.String[30040].Msg.ExCombineString(guideType);
        // Only non-final missions get string 30031 appended.
        if ((int)guideMissionList[guideMissionList.Length - 1] != step)
        {
            str += SBSettings.String[30031].Msg;
        }
        return str;
    }

    public static IEnumerator GoToSaveGuideFlag(Guide.TutorialStep flag)
    {
        RID152Request req = new RID152Request(flag);
        yield return NetManager.Send(req);
        UserData.addNewbieState((int)flag);
    }

    public static bool checkDoorMission(bool value = true)
    {
        if (UserData.GuideMissionStep != Guide.TutorialStep.MISSION_GOVERNMENT)
            return false;

        // Completes the MISSION_GOVERNMENT mission once the current team's total ability is 3000
        // or more; returns true only in that case.
        if (PlayerData.GetTotalPlayerDataByTeamID(PlayerData.CurrectTeamNum).TotalAbility >= 3000)
        {
            checkGuideMisstion(Guide.TutorialStep.MISSION_GOVERNMENT, value);
            return true;
        }
        return false;
    }
}
