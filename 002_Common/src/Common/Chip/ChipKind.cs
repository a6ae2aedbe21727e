namespace Common.Chip.Enums
{
    /// <summary>
    /// 碎片種類: the kind of a card's fragments, by its quality and whether it is a god monster
    /// (DUCK) card.
    /// </summary>
    public enum ChipKind
    {
        NONE,
        SILVER,
        GOLD,
        GOD_MONSTER_SILVER,
        GOD_MONSTER_GOLD,
    }
}
