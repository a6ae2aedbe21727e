/*
 * Applies the container's gray material only to the listed graphics; an empty list does nothing,
 * and null entries are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrayContainerWithAssign : GrayContainer
{
    public Graphic[] AssignLinked;

    protected override void ReDrawGray()
    {
        if (AssignLinked == null || AssignLinked.Length == 0) { return; }
        Material mat = (_enableGray) ? GetMaterial() : null;
        foreach (var g in AssignLinked)
        {
            if (g == null) { continue; }
            g.material = mat;
        }
    }
}
