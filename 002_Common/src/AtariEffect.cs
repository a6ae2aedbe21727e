/*
 * PlayDone deactivates the parent GameObject, which hides the whole effect group containing this
 * component.
 */
using UnityEngine;
using Engine.Utility;

public class AtariEffect : MonoBehaviour
{
    public void PlayDone()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
