using UnityEngine;
using TeamEditor.Event;
using HeavyDutyInspector;
using UnityEngine.UI;
#if UNITY_EDITOR || SHOW_DEBUG
#endif
using Common.Settings;
using static Common.Data.Datas;
using Engine.Stage;
using Engine.Utility;

public class TeamEditorPitcher : TeamEditorPanel
{
    public override void AwakeStage()
    {
        base.AwakeStage();
    }

    public override void EndStage()
    {
        base.EndStage();
    }

    protected override string GetPlayerID(int teamIndex, int postOrder)
    {
        Json pitcher = PlayerData.Pitchers[teamIndex];
        if (pitcher != null)
        {
            int pos = postOrder;
            return (string)pitcher[pos];
        }

        return null;
    }

    protected override void SetExchangePostData(int teamIndex, int indexA, int indexB)
    {
        if( PlayerData.ExChangePitcher(indexA, indexB, teamIndex ))
        {
            _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
        }
    }
}
