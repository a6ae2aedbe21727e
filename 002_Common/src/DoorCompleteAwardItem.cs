/*
 * Fills one reward row with an icon, a name and a count, skipping any UI reference left
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using Common.Players.Enums;

public class DoorCompleteAwardItem : MonoBehaviour {

    public RawImage Icon;

    public Text Name;

    public Text Count;

    public void SetResourceItem(IResourceItem item)
    {
        // The icon path casts the item to PlayerBase, so any other item type throws
        // InvalidCastException.
        if (Icon != null)
        {
            ((PlayerBase)item).AddPlayerImage(PlayerImageSize.BIG, Icon);
        }

        if (Name != null)
        {
            Name.text = item.ResourceName;
        }

        if (Count != null)
        {
            // The count defaults to "1"; countable items show their own count.
            Count.text = "1";
            if (item is CountableResourceItem)
            {
                Count.text = ((CountableResourceItem)item).Count.ToString();
            }
        }
    }
}
