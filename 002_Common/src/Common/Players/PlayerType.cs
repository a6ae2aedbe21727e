namespace Common.Players.Enums
{
    /// <summary>
    /// 卡片種類: the TypeId of a card in the players table (0 pitcher, 1 fielder, 2 experience
    /// card, 3 rebirth card, as SmallCard's type sprites and FiredController's grouping read it).
    /// </summary>
    public enum PlayerType
    {
        PITCHER = 0,
        FIELDER = 1,
        EXP = 2,
        DUCK = 3,
        PLAYER = 4,
    }
}
