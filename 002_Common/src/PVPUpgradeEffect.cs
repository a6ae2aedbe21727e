/*
 * Shows or hides the upgrade effect's animator object through ShowEffect; the PVPEvent property
 * has a private setter and is not set in this class.
 */
using UnityEngine;
using Cyrevio.UI;
using PVP.Event;

public class PVPUpgradeEffect : MonoBehaviour {
    public Animator upgradeEffect;
    public PVPEvent PVPEvent {
        get;
        private set;
    }
    void OnEnable() {
    }
    
    public void ShowEffect(bool mode){
        upgradeEffect.gameObject.SetActive(mode);
    }
}
