/*
 * Static info popup: Show fills the title and three text blocks from fixed CorpsDefinition entries
 * and then activates the panel, while Hide deactivates it.
 */
using Common.Settings;
using Engine;
using Engine.Utility;
using Common.Data;
using UnityEngine.UI;
using Engine.Net;

public class IncomeIllustrateMsg : UnityEngine.MonoBehaviour {

    public Text _txtTitle;
    public Text _txtLeft;
    public Text _txtMiddle;
    public Text _txtRight;
       
    public void Show()
    {
        _txtTitle.text = SBSettings.CorpsDefinition[70084].StrName;
        _txtLeft.text = SBSettings.CorpsDefinition[70085].StrName;
        _txtMiddle.text = SBSettings.CorpsDefinition[70086].StrName;
        _txtRight.text = SBSettings.CorpsDefinition[70087].StrName;
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
