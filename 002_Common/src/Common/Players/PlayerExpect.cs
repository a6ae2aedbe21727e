namespace Common.Players.Enums
{
    /// <summary>
    /// 明日狀態: where a card's condition goes tomorrow. NONE (0) shows nothing; UP, STAY and DOWN
    /// are 1 to 3, one above their sprite slot.
    /// </summary>
    public enum PlayerExpect
    {
        NONE = 0,
        UP = 1,
        STAY = 2,
        DOWN = 3,
    }
}
