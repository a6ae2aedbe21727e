/*
 * Declares a page type derived from BasePage with no members of its own.
 */
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Engine.Settings;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class SeasonRanking : BasePage
{
    
}
