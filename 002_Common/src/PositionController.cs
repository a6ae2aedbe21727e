using Common.Settings;

/// <summary>
/// Names of the guild positions, for the appoint pop-up's title.
/// </summary>
public static class PositionController
{
    /// <summary>
    /// The position's name from the authority table, e.g. the leader's for
    /// MemberStruct.POSITION_LEADER.
    /// </summary>
    public static string ToString(int position)
    {
        return SBSettings.CorpsDefinition[SBSettings.CorpsAuthority[position].NameID].StrName;
    }
}
