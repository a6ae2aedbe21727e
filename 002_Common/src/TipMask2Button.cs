/*
 * Closes the current tip when a left click's physics raycast from the main camera hits a collider
 * whose name equals this GameObject's name.
 */
using UnityEngine;

public class TipMask2Button : MonoBehaviour {

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.name == this.gameObject.name) {
                    TipManager.HideTip();
                }
            }
        }        
    }
}
