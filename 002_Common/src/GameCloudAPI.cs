/// <summary>
/// The statuses of the season's battle and team replies (BaseRequest.Status, compared as int).
/// 0 is success, as in the rest of the client; the number of the failure is not in the client, so
/// the one here only keeps it apart from success.
/// </summary>
public static class GameCloudAPI
{
    public enum Result
    {
        Success = 0,
        /// <summary>The asked game or team is not valid for the season.</summary>
        SeasonBattleCheckFail = 1,
    }
}
