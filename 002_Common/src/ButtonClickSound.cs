/*
 * Plays the assigned click clip as a sound-kind effect whenever this object is clicked, but only
 * while the Button on the same object is interactable.
 */
using Engine.Audio;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 元件：按鈕點擊聲音
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// 點擊聲音
	/// </summary>
	[Comment("點擊音效", CommentType.Info)]
	public AudioClip clickSound;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (gameObject.GetComponent<UnityEngine.UI.Button>().interactable)
		{
			AudioManager.Play(clickSound, AudioKind.SOUND);
		}
	}
}
