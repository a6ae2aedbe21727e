/*
 * Shows or hides its own GameObject; the _txtDescript field is not touched by these methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

public class StationExploringMsg : MonoBehaviour 
{   
    public Text _txtDescript;

    public void Show()
    {
        gameObject.SetActive( true );
    }

    public void Hide()
    {
        gameObject.SetActive( false );
    }
}
