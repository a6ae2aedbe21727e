/*
 * Enables the "previous section" button only when GetPrevSection finds an open section before the
 * current one. The check reruns on every current-section change, and a click moves back.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DoorButtonPrev : MonoBehaviour
{
    void OnEnable()
    {
        // 當小節資料進入呼叫
        DoorNewData.CurrentSection.AddListener(this, sectionData =>
        {
            var prevSection = DoorNewData.GetPrevSection();
            GetComponent<Button>().interactable = prevSection != null
                && prevSection.IsOpen;
        });
    }

    void OnDisable()
    {
        DoorNewData.CurrentSection.RemoveAllListeners(this);
    }

    public void OnClick()
    {
        DoorNewData.GoPrevSection();
    }
}
