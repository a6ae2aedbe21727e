namespace Common.Players.Enums
{
    /// <summary>
    /// 狀態: a card's condition. NONE (0) shows nothing; VERY_BAD to VERY_GOOD are 1 to 5, one
    /// above their sprite slot.
    /// </summary>
    public enum PlayerStatus
    {
        NONE = 0,
        VERY_BAD = 1,
        BAD = 2,
        NORMAL = 3,
        GOOD = 4,
        VERY_GOOD = 5,
    }
}
