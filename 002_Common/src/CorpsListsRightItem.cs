/*
 * Fills one row of the league list; the stored LeagueStruct is later read by the controller to
 * show that league's details in the left panel.
 */
using Common.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class CorpsListsRightItem : MonoBehaviour
{
    public Text _txName;
    public Text _txLv;
    public Text _txLeaderName;
    public Text _txMemberAmount;

    public LeagueData LeagueStruct { get; set; }

    public void UpdateUI(LeagueData leagueStruct = null)
    {
        // Stored even when null, so a cleared row hands null to the left panel.
        LeagueStruct = leagueStruct;
        if (leagueStruct != null)
        {
            _txName.text = leagueStruct.Name;
            _txLv.text = leagueStruct.LV.ToString();
            _txLeaderName.text = leagueStruct.LeaderName;
            var nowAmount = leagueStruct.MemberAmount;
            var limit = leagueStruct.MemberLimit;

            // A league whose member count equals the limit shows the full text in red instead of
            // its count.
            var result = (nowAmount == limit) ? true : false;
            _txMemberAmount.text = result ? SBSettings.CorpsDefinition[70066].StrName : leagueStruct.MemberAmount.ToString();
            _txMemberAmount.color = result ? ColorEx.GetColorFromRGB(199, 41, 41) : ColorEx.GetColorFromRGB(43, 28, 18);
            gameObject.SetActive(true);
        }
        else
        {
            // With no league the row is blanked and hidden.
            _txName.text = string.Empty;
            _txLv.text = string.Empty;
            _txLeaderName.text = string.Empty;
            _txMemberAmount.text = string.Empty;
            gameObject.SetActive(false);
        }
    }
}
