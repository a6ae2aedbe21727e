/*
 * Extends Unity's Button so that pressing an interactable button plays its assigned clip as a
 * sound.
 */
using Engine.Audio;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Cyrevio/ButtonEx", 30)]
    public class ButtonEx : Button
    {
        [HeavyDutyInspector.Comment("點擊音效", HeavyDutyInspector.CommentType.Info, 0)]
        public AudioClip clickSound;

        /// <summary>
        /// Runs on press, not on release, so the sound plays even when the click is later
        /// cancelled.
        /// </summary>
        override public void OnPointerDown(PointerEventData eventData)
        {
            if(interactable)
            {
                AudioManager.Play(clickSound, AudioKind.SOUND);
            }
            base.OnPointerDown(eventData);
        }
    }
}
