/*
 * Grays every Graphic on this object and its children while the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrayButtonWithChildren : GrayButton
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
        Material mat = (_enableButton) ? null : GetMaterial();
        // Text is dimmed through alpha instead of material. The default of 100 gives 100/255,
        // about 0.39, and enabling sets alpha back to 1, whatever it was before.
        float g_alpha = (_enableButton) ? 1f : (float)_fontGrayAlpha / 255;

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
                g.material = mat;
            }
        }
    }
}
