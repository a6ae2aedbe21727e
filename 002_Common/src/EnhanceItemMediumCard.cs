/// <summary>
/// Medium card for an enhance item: the enhance item icon (image and count) on the medium card
/// prefab.
/// </summary>
public class EnhanceItemMediumCard : EnhanceItemIcon
{
}
