/*
 * DOTween helpers: one waits for a tween and tolerates a null tween. The other fades a CanvasGroup
 * found on a named child through ExBindComponent, and returns null when there is none.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

namespace DG.Tweening
{
	public static class DOTweenExtension
	{
		public static System.Collections.IEnumerator ExWaitForCompletion(this Tween t)
		{
			if (t == null)
				yield break;

			yield return t.WaitForCompletion();
		}

		public static Tweener ExCanvasGroupDOFade(this Transform target, string child, float endValue, float duration)
		{
			var canvasGroup = target.ExBindComponent<CanvasGroup>(child);
			if (canvasGroup == null)
				return null;

			return canvasGroup.DOFade(endValue, duration);
		}
	}
}
