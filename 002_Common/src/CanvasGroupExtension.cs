/*
 * Tweens a CanvasGroup's alpha over a number of frames. A static map keeps at most one routine per
 * group, so a new tween or a stop cancels the previous one. The entry is removed when the tween
 * ends or is stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class CanvasGroupExtension
{
	private static readonly Dictionary<CanvasGroup, IAdvancedRoutine> _routineMap = new Dictionary<CanvasGroup, IAdvancedRoutine>();

	public static Coroutine ExTweenAlpha(this CanvasGroup cg, float alpha, int frame = 10)
	{
		// Cancelling first also keeps the Add below from meeting an existing key for this group.
		cg.ExStopTweenAlpha();

		if(frame <= 1)
		{
			cg.alpha = alpha;
			return null;
		}
		
		var routine = new AdvancedRoutine(TweenAlpha(cg, alpha, frame));
		_routineMap.Add(cg, routine);
		return CoroutineEx.StartCoroutine(routine);
	}

	public static void ExStopTweenAlpha(this CanvasGroup cg)
	{
		if(_routineMap.ContainsKey(cg))
		{
			var routine = _routineMap[cg];
			if (routine.Finished == false)
				routine.Stop();
			_routineMap.Remove(cg);
		}
	}

	private static System.Collections.IEnumerator TweenAlpha(CanvasGroup cg, float targetAlpha, int frame)
	{
		if (targetAlpha < 0)
			targetAlpha = 0;
		if (targetAlpha > 1)
			targetAlpha = 1;

		float startAlpha = cg.alpha;
		// The step is the lerp fraction advanced each frame; e.g. 1 to 0 over 10 frames gives 0.1.
		// Equal alphas skip the loop and go straight to the final assignment.
		var step = Mathf.Abs((startAlpha - targetAlpha) / frame);

		if (step > 0)
		{
			for (float i = 0; i <= 1f; i += step)
			{
				cg.alpha = Mathf.Lerp(startAlpha, targetAlpha, i);
				yield return null;
			}
		}
		cg.alpha = targetAlpha;
        _routineMap.Remove(cg);
	}
}
