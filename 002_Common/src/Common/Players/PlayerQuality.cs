namespace Common.Players.Enums
{
    /// <summary>
    /// 性質: the quality id of a card, counted from 1.
    /// </summary>
    public enum PlayerQuality
    {
        SILVER = 1,
        GOLD = 2,
    }
}
