/// <summary>
/// An exploration card's flip status; NONE is a card not turned yet.
/// </summary>
public enum ExploreCardStatus
{
    NONE,
    SUCCESS,
    ING,
    SHOW_RRSULT,
}
