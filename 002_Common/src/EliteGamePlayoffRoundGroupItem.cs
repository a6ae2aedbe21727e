using Cyrevio.UI;
using Common.Data.Datas;
using Common.Message.Command;
using Common.Players.Enums;
using Common.Settings;
using Common.Team.Enums;
using Common.Variable;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Engine.Games.CSEngine;
using MsgPack;

/// <summary>
/// A pair of heads for a single playoff matchup.
/// </summary>
public class EliteGamePlayoffRoundGroupItem : MonoBehaviour
{
    public EliteHead HomeHead;
    public EliteHead AwayHead;

    public void Clear()
    {
        HomeHead.Clear();
        AwayHead.Clear();
    }

    public void SetData(SeasonTeamStruct homeTeam, SeasonTeamStruct awayTeam)
    {
        HomeHead.SetData(homeTeam, PlayerImageSize.MID);
        AwayHead.SetData(awayTeam, PlayerImageSize.MID);
    }
}
