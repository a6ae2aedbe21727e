/*
 * One opponent slot on the PVP list: UpdateUI stores the slot index and player data, then either
 * fills in level, name, score, ability, portrait and camp, or hides the slot when the data is
 * null. PVPController reads Index and PlayerInfoStruct back from the selected tab to decide whom
 * to attack or view.
 */
using Cyrevio.UI;
using Common.Data;
using Common.Players;
using Engine.Net;
using Engine.Resource;
using UnityEngine;
using UnityEngine.UI;

public class PVPRighItem : MonoBehaviour
{
    public Text _txLV;
    public Text _txName;
    public Text _txScore;
    public Text _txTotalAbility;
    public RawImage picHead;
    public PVPCampController CampController;    
    public TabButton ItemButton;    
            
            
    public int Index 
    { 
        get;
        set;
    }

    public PVPPlayerInfoStructNew PlayerInfoStruct;

    public void UpdateUI(PVPPlayerInfoStructNew tempStruct, int index)
    {
        // Index and data are stored even when the data is null, so a hidden slot reports null to
        // PVPController.
        Index = index;
        PlayerInfoStruct = tempStruct;

        if (tempStruct != null)
        {
            _txLV.text = "LV." + tempStruct.LV;
            _txName.text = tempStruct.NickName;
            _txScore.text = tempStruct.Score.ToString();
            _txTotalAbility.text = tempStruct.TotalAbility.ToString();

            // Portrait and camp both come from a PlayerBase built from the image ID.
            PlayerBase playerBase = new PlayerBase(tempStruct.ImageID);
            playerBase.AddPlayerImage(Common.Players.Enums.PlayerImageSize.MID, picHead);
            CampController.SetCampID(playerBase.CampId);

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Initial()
    {
        // Clears only the texts; the portrait, camp and visibility stay unchanged.
        _txTotalAbility.text = _txScore.text = _txName.text = _txLV.text = string.Empty;
    }
}
