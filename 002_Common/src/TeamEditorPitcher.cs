using UnityEngine;
using TeamEditor.Event;
using HeavyDutyInspector;
using UnityEngine.UI;
#if UNITY_EDITOR || SHOW_DEBUG
using UnityEngine.Profiling;
#endif
using Common.Settings;
using Common.Data.Datas;
using Common.Scene.Lobby;
using Common.Values;
using Common.OurTables;
using Engine.Stage;
using Common.Command;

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
