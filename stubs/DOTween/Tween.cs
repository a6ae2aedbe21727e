// Stand-in for DOTween: a tween moves its value from start to end over its duration on the frame loop, then calls back.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float duration;
		internal float elapsed;
		internal Action onComplete;

		/// <summary>
		/// Waits while the tween runs.
		/// </summary>
		public CustomYieldInstruction WaitForCompletion()
		{
			return new WaitWhileActive(this);
		}

		internal abstract void Apply(float t);

		internal bool Step(float deltaTime)
		{
			elapsed = Math.Min(duration, elapsed + deltaTime);
			Apply(duration <= 0 ? 1 : elapsed / duration);
			if (elapsed < duration)
			{
				return true;
			}
			Action complete = onComplete;
			onComplete = null;
			if (complete != null)
			{
				complete();
			}
			return false;
		}

		private sealed class WaitWhileActive : CustomYieldInstruction
		{
			private readonly Tween _tween;

			public WaitWhileActive(Tween tween)
			{
				_tween = tween;
			}

			public override bool keepWaiting
			{
				get { return _tween.elapsed < _tween.duration; }
			}
		}
	}

	public class Tweener : Tween
	{
		private readonly Action<float> _setter;
		private readonly float _from;
		private readonly float _to;

		internal Tweener(float from, float to, Action<float> setter, float duration)
		{
			_from = from;
			_to = to;
			_setter = setter;
			this.duration = duration;
			TweenRunner.Add(this);
		}

		internal override void Apply(float t)
		{
			_setter(_from + (_to - _from) * t);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
		{
			return new Tweener(target.color.a, endValue, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target.alpha, endValue, v => target.alpha = v, duration);
		}
	}

	/// <summary>
	/// Steps the running tweens once a frame.
	/// </summary>
	internal class TweenRunner : MonoBehaviour
	{
		private static TweenRunner _instance;
		private readonly System.Collections.Generic.List<Tween> _tweens = new System.Collections.Generic.List<Tween>();

		internal static void Add(Tween tween)
		{
			if (_instance == null)
			{
				_instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			}
			_instance._tweens.Add(tween);
		}

		private void Update()
		{
			foreach (Tween tween in _tweens.ToArray())
			{
				if (!tween.Step(Time.deltaTime))
				{
					_tweens.Remove(tween);
				}
			}
		}
	}
}
