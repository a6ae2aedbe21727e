/*
 * Plays a click sound through AudioManager, as a sound-kind clip, when the sibling Toggle is
 * clicked, but only while the Toggle is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Engine.Audio;

[RequireComponent(typeof(Toggle))]
public class ToggleClickSound : MonoBehaviour, IPointerClickHandler
{
    [HeavyDutyInspector.Comment("點擊音效", HeavyDutyInspector.CommentType.Info)]
    public AudioClip clickSound;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Toggle>().interactable)
        {
            AudioManager.Play(clickSound, AudioKind.SOUND);
        }
    }
}
