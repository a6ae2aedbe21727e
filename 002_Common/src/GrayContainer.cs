/*
 * Like GrayButton, but with the flag inverted and no Button: its own Graphic gets the gray
 * material while EnableGray is true, and the default material otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrayContainer : GrayBase
{
    [SetProperty("EnableGray")]
    [SerializeField]
    protected bool _enableGray = false;
    public virtual bool EnableGray
    {
        get
        {
            return _enableGray;
        }
        set
        {
            _enableGray = value;
            SetMaterialDirty();
        }
    }

    protected override void ReDrawGray()
    {
        Graphic g = GetComponent<Graphic>();
        if (g != null)
        {
            Material mat = (_enableGray) ? GetMaterial() : null;
            g.material = mat;
        }        
    }
}
