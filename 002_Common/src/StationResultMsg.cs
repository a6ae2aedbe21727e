/*
 * OnShow and OnClose only activate or deactivate this object; _txtDescript is exposed for text.
 */
using UnityEngine;
using Common.Settings;
using UnityEngine.UI;

public class StationResultMsg : MonoBehaviour 
{
    public Text _txtDescript;
    public void OnShow()
    {
        gameObject.SetActive( true );
    }

    public void OnClose()
    {
        gameObject.SetActive( false );
    }
}
