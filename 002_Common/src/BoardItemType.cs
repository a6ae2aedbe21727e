/// <summary>
/// Background of a ResourceItemBoard: RED and BLACK each show their own background; the login
/// reward boards (BOARD_CARD for the card days, BOARD_MONEY for the others) show neither.
/// </summary>
public enum BoardItemType
{
    RED,
    BLACK,
    BOARD_CARD,
    BOARD_MONEY,
}
