/*
 * Grays all graphics on this object and its children while EnableGray is true, dimming Text
 * through alpha rather than through material.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrayContainerWithChildren : GrayContainer
{
    [Range(0, 255)]
    [SetProperty("FontGrayAlpha")]
    [SerializeField]
    private int _fontGrayAlpha = 100;
    public int FontGrayAlpha
    {
        get
        {
            return _fontGrayAlpha;
        }
        set
        {
            _fontGrayAlpha = value;
            SetMaterialDirty();
        }
    }

    protected override void ReDrawGray()
    {
        Material mat = (_enableGray) ? GetMaterial() : null;
        // Alpha is FontGrayAlpha over 255 when gray, so 100 gives about 0.39, and it is 1
        // otherwise.
        float g_alpha = (_enableGray) ? (float)_fontGrayAlpha / 255 : 1f;

        foreach (var g in GetComponentsInChildren<Graphic>())
        {
            if (g is Text)
            {
                var t = g as Text;
                var t_c = t.color;
                t_c.a = g_alpha;
                t.color = t_c;
            }
            else
            {
                if (g is Image)
                {
                    // Fully transparent images, with alpha exactly 0, keep their current material
                    // untouched.
                    if ((g as Image).color.a == 0f) { continue; }
                }
                else if (g is RawImage)
                {
                    if ((g as RawImage).color.a == 0f) { continue; }
                }
                g.material = mat;
            }
        }
    }
}
