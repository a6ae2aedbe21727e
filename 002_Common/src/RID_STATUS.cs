/// <summary>
/// Status codes of the team requests (rid 472 reads a team, rid 52 saves them). Success is 0, as
/// for every request; the errors count from 11 in the order the team editor lists them, as the
/// game's other requests number theirs (11 no data, 12 card data unreadable).
/// </summary>
public static class RID_STATUS
{
    public const int RID_SUCCESS = 0;

    public const int RID_DATA_NOT_FOUND = 11;

    // rid 472
    public const int RID_MASTER_SLAVE_ERROR = 12;
    public const int RID_49_TEAM_DATA_IS_NULL = 13;

    // rid 52
    public const int RID_TEAM_MEMBER_CHANGE_INVALID = 12;
    public const int RID_INVALID_CONFIG_ID = 13;
    public const int RID_DUPLICATE_CONFIG_ID = 14;
    public const int RID_NO_CEO = 15;
    public const int RID_NO_PITCHING_COACH = 16;
    public const int RID_NO_FIELDING_COACH = 17;
}
