/// <summary>
/// The animation a station card plays (StationCardObj.PlayCardStatus).
/// </summary>
public enum PlayExploreCardAnimat
{
    PLAY_CLOSE_CARD,
    PLAY_OPEN_CARD_WITH_FOCUS,
    PLAY_SUCCESS,
    PLAY_RESULT,
}
