/*
 * A countable item icon that adds a tip showing the resource name 80 units above the icon.
 */
using UnityEngine;

public class WarFlagItemIcon : CountableItemIcon
{
    public void ShowTip()
    {
        // 顯示Tip
        TipManager.ShowTip(Tip.TipID.ItemTip,
            string.Format("{0}", _info.ResourceName),
            new Vector3(transform.position.x, transform.position.y + 80f, 0),
            null
            );
    }
}
