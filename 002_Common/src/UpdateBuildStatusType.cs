/// <summary>
/// The building states that request 691 asks for and that AllBuildStatus keeps and dispatches;
/// the number is the id sent to the server and the key of its answer.
/// </summary>
public enum UpdateBuildStatusType
{
    HOT_SPRING,
    SEASON_BROADCAST,
    SEASON,
    MAIL,
    PVP,
    INTO_GAME_REWARD,
    UPDATE_PLAYER_STATUS,
    UPDATE_SETTING_TAB,
    UPDATE_INVITE_REWARD,
    ELITE,
    LOCAL_NOTIFICATIONS,
    CORPS_INCOME,
    CORPS_REQUEST_MESSAGE,
    ATARI,
}
