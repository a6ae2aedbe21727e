/*
 * Extension helpers for Animator. One wraps a trigger in an AnimatorTriggerRoutine. Another plays
 * a state from its start and waits frame by frame on layer 0 until that state reaches the given
 * normalized time or another state takes over.
 */
using UnityEngine;
using System.Collections;

public static class AnimatorExtension
{
	public static AnimatorTriggerRoutine ExGetTriggerRoutine(this Animator animator, string triggerName, float speed = 1f, float speedMultiple = 1f)
	{
		return new AnimatorTriggerRoutine(animator, triggerName, speed, speedMultiple);
	}

	public static System.Collections.IEnumerator ExTriggerAnimationAndWait(this Animator animator, string triggerName)
	{
		yield break;
	}

	/// <summary>
	/// 播放動畫 完成以後停在那一幀
	/// </summary>
	public static System.Collections.IEnumerator ExStateNameAnimationAndWait(this Animator animator, string stateName, float loopTime = 1f)
	{
		animator.Play(stateName, 0, 0);
		var wait = new WaitForEndOfFrame();
		// One frame is waited first so that GetCurrentAnimatorStateInfo reads the state that Play
		// started, not the previous one.
		yield return wait;
		var info = animator.GetCurrentAnimatorStateInfo(0);
		var currentNameHash = info.nameHash;
		// With loopTime 1 the wait ends after one pass, while 2 waits two passes of a looping
		// state.
		if (info.normalizedTime < loopTime)
		{
			do
			{
				yield return wait;
				info = animator.GetCurrentAnimatorStateInfo(0);
			} while (currentNameHash == info.nameHash && info.normalizedTime < loopTime);
		}
	}
}
