/*
 * Applies the button's gray material to the listed graphics instead of its own; an empty list does
 * nothing, and null entries are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrayButtonWithAssign : GrayButton
{
    public Graphic[] AssignLinked;

    protected override void ReDrawGray()
    {
        if(AssignLinked == null || AssignLinked.Length == 0) { return; }
        Material mat = (_enableButton) ? null : GetMaterial();
        foreach (var g in AssignLinked)
        {
            if (g == null) { continue; }
            g.material = mat;
        }
    }
}
