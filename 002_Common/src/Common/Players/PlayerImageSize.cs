namespace Common.Players.Enums
{
    /// <summary>
    /// The size of a card's image; the first letter of the name, in lower case, names the image
    /// folder and the file (m, b, g, l).
    /// </summary>
    public enum PlayerImageSize
    {
        MID,
        BIG,
        GREAT,
        LARGE,
    }
}
