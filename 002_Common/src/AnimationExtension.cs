/*
 * Plays a legacy Animation clip, then yields at each end of frame until that clip has stopped
 * playing.
 */
using UnityEngine;
using System.Collections;

public static class AnimationExtension
{
	public static System.Collections.IEnumerator ExWaitForAnimation(this Animation animation, string animationName)
	{
		animation.Play(animationName);
		var wait = new WaitForEndOfFrame();
		do
		{
			yield return wait;
		} while (animation.IsPlaying(animationName));
	}
}
