namespace Common.Players.Enums
{
    /// <summary>
    /// 成長: a card's growth grade. NONE (0) is an unknown grade; D to S are 1 to 9, one above
    /// their sprite slot.
    /// </summary>
    public enum PlayerPotential
    {
        NONE = 0,
        D = 1,
        D_PLUS = 2,
        C = 3,
        C_PLUS = 4,
        B = 5,
        B_PLUS = 6,
        A = 7,
        A_PLUS = 8,
        S = 9,
    }
}
