/*
 * Hides the current tip whenever this UI element receives a pointer-down event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TipMaskButton : MonoBehaviour, IPointerDownHandler {

    public void OnPointerDown(PointerEventData data) {
        TipManager.HideTip();
    }    
}
