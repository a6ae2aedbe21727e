/// <summary>
/// 儲值品項種類: the Purchase table's type column.
/// </summary>
public enum PurchaseType
{
    VIP,
    GOLD,
}
