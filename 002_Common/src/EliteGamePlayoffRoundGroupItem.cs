/*
 * One swipeable matchup card in the playoff round panel, holding a home head and an away head,
 * both shown at the mid image size. Clear empties both heads.
 */
using Cyrevio.UI;
using static Common.Data.Datas;
using Common.Players.Enums;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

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
