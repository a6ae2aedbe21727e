/// <summary>
/// Medium card for a countable item: the countable item icon (image and count) on the medium and
/// big card prefabs.
/// </summary>
public class CountableItemMediumCard : CountableItemIcon
{
}
