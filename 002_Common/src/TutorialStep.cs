namespace Guide
{
    /// <summary>
    /// A tutorial flag: its number is the Tutorial table's id, the index in the user's newbie
    /// state, and what request 152 saves. The missions count from 101 (their texts from 30041).
    /// </summary>
    public enum TutorialStep
    {
        MAIN_GUIDE = 1,
        GUIDE_BATTLE,
        MAIN_GUIDE_AFTER_BATTLE,
        ALL_COMPLETE,
        GOVERNMENT_EXPLAIN,
        GOVERNMENT_ENHANCE_EXPLAIN,
        GOVERNMENT_EVOLUTION_EXPLAIN,
        GOVERNMENT_GRANT_EXPLAIN,
        BUILD518_EXPLAIN,
        DOOR_EXPLAIN,
        MAP_EXPLAIN,
        PVP_EXPLAIN,
        SEASON_EXPLAIN,
        RANKLIST_EXPLAIN,
        MISSION_DOOR = 101,
        MISSION_BUILD518,
        MISSION_GOVERNMENT,
        MISSION_MAP,
        MISSION_PVP,
        MISSION_SEASON,
        MISSION_COMPLETE,
    }
}
