using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;

/// <summary>
/// Where a card stands in the current team, for the position tip.
/// </summary>
public partial class PlayerPostInfo
{
    /// <summary>
    /// A fielder's position counted from 0 (its fielder key less one; string 42056 plus it names
    /// the position) or any other card's pitcher order; -1 when the card is not in the team.
    /// </summary>
    int GetReplacePostOrderByType(PlayerBase player)
    {
        if (player.Type == PlayerType.FIELDER)
        {
            int fielder = PlayerData.GetFieldersIndexByPlayerId(PlayerData.CurrectTeamNum, player.PlayerId);
            return fielder == -1 ? -1 : fielder - 1;
        }
        return PlayerData.GetPitchersIndexByPlayerId(PlayerData.CurrectTeamNum, player.PlayerId);
    }

    /// <summary>
    /// The card's batting order in the current team, counted from 0; -1 when it does not bat.
    /// </summary>
    int GetHitterOrderByType(PlayerBase player)
    {
        return PlayerData.GetHittersIndexByPlayerId(PlayerData.CurrectTeamNum, player.PlayerId);
    }
}
