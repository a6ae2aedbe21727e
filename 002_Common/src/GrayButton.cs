/*
 * Grays its own Graphic while EnableButton is false and restores the default material when it is
 * true; setting EnableButton also sets the Button's interactable state to match.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GrayButton : GrayBase
{
    [SetProperty("EnableButton")]
    [SerializeField]
    protected bool _enableButton = true;
    public bool EnableButton
    {
        get
        {
            return _enableButton;
        }
        set
        {
            _enableButton = value;
            GetComponent<Button>().interactable = value;
            SetMaterialDirty();
        }
    }

    protected override void ReDrawGray()
    {
        Graphic g = GetComponent<Graphic>();
        if (g != null)
        {
            Material mat = (_enableButton) ? null : GetMaterial();
            g.material = mat;
        }        
    }
}
