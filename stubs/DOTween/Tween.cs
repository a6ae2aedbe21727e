// Stand-in for DOTween: a tween moves its value from start to end over its duration on the frame loop, with its ease and loops, then calls back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		OutQuad,
		InOutQuad,
		InOutCirc,
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly,
	}

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal TweenCallback onStepComplete;
		internal bool paused;
		internal float elapsed;
		internal bool complete;

		internal float FullDuration
		{
			get { return duration * loops; }
		}

		/// <summary>
		/// Waits while the tween runs.
		/// </summary>
		public YieldInstruction WaitForCompletion()
		{
			return new WaitWhileRunning(this);
		}

		public void Pause()
		{
			paused = true;
		}

		/// <summary>
		/// Goes to a time of the whole tween, loops included, calling back at each loop's end.
		/// </summary>
		internal void Goto(float time)
		{
			time = Math.Min(time, FullDuration);
			int loopsBefore = duration <= 0 ? (complete ? loops : 0) : (int)(elapsed / duration);
			int loopsNow = duration <= 0 ? loops : (int)(time / duration);
			elapsed = time;
			int loop = Math.Min(loopsNow, loops - 1);
			float t = duration <= 0 ? 1 : Math.Min(1, (time - loop * duration) / duration);
			Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
			for (int i = loopsBefore; i < loopsNow && i < loops; i++)
			{
				if (onStepComplete != null)
				{
					onStepComplete();
				}
			}
			if (time >= FullDuration && !complete)
			{
				complete = true;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		internal abstract void Apply(float t);

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutQuad:
					return t * (2 - t);
				case Ease.InOutQuad:
					return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
				case Ease.InOutCirc:
					return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1) / 2;
				default:
					return t;
			}
		}

		private sealed class WaitWhileRunning : YieldInstruction
		{
			private readonly Tween _tween;

			public WaitWhileRunning(Tween tween)
			{
				_tween = tween;
			}

			internal override bool KeepWaiting
			{
				get { return !_tween.complete; }
			}
		}
	}

	public class Tweener : Tween
	{
		private readonly Action<float> _setter;
		private float _from;
		private float _to;

		internal Tweener(float from, float to, Action<float> setter, float duration)
		{
			_from = from;
			_to = to;
			_setter = setter;
			this.duration = duration;
			TweenRunner.Add(this);
		}

		/// <summary>
		/// Plays from the end value back to the value the target had.
		/// </summary>
		public Tweener From()
		{
			float to = _from;
			_from = _to;
			_to = to;
			Apply(0);
			return this;
		}

		internal override void Apply(float t)
		{
			_setter(_from + (_to - _from) * Evaluate(ease, t));
		}
	}

	/// <summary>
	/// Tweens played one after another.
	/// </summary>
	public sealed class Sequence : Tween
	{
		private readonly List<Tween> _tweens = new List<Tween>();

		internal Sequence()
		{
			ease = Ease.Linear;
			TweenRunner.Add(this);
		}

		public Sequence Append(Tween tween)
		{
			TweenRunner.Remove(tween);
			_tweens.Add(tween);
			duration += tween.FullDuration;
			return this;
		}

		internal override void Apply(float t)
		{
			float time = Evaluate(ease, t) * duration;
			foreach (Tween tween in _tweens)
			{
				tween.Goto(Math.Max(0, Math.Min(time, tween.FullDuration)));
				time -= tween.FullDuration;
			}
		}
	}

	internal sealed class DelayedCall : Tween
	{
		internal DelayedCall(float delay, TweenCallback callback)
		{
			duration = delay;
			onStepComplete = callback;
			TweenRunner.Add(this);
		}

		internal override void Apply(float t)
		{
		}
	}

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public static class DOTween
	{
		private sealed class Settings : IDOTweenInit
		{
			/// <summary>
			/// The capacities are ignored and this object comes back unchanged, whereas DOTween's
			/// SetCapacity sets how many tweeners and sequences it can hold before its pools grow.
			/// </summary>
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
			{
				return this;
			}
		}

		/// <summary>
		/// In this stub all three arguments are ignored, whereas DOTween's Init uses them to set
		/// default recycling, safe mode and its logging level.
		/// </summary>
		public static IDOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
			return new Settings();
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}

	public static class DOVirtual
	{
		/// <summary>
		/// ignoreTimeScale is ignored. TweenRunner times the call with Time.deltaTime, so it
		/// follows Time.timeScale, whereas DOTween times it with unscaled time when the flag is
		/// true.
		/// </summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale)
		{
			return new DelayedCall(delay, callback);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>
		/// loops is stored as given. DOTween plays a value of -1 without end, but here -1 makes
		/// FullDuration negative, so the tween completes on its first frame.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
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

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target.localPosition.x, endValue, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localPosition;
			return new Tweener(0, 1, v => target.localPosition = start + (endValue - start) * v, duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			return new Tweener(0, 1, v => target.position = start + (endValue - start) * v, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			return new Tweener(0, 1, v => target.localScale = start + (endValue - start) * v, duration);
		}
	}

	/// <summary>
	/// Steps the running tweens once a frame.
	/// </summary>
	internal class TweenRunner : MonoBehaviour
	{
		private static TweenRunner _instance;
		private readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (_instance == null)
			{
				_instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			}
			_instance._tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			_instance._tweens.Remove(tween);
		}

		private void Update()
		{
			foreach (Tween tween in _tweens.ToArray())
			{
				if (!tween.paused)
				{
					tween.Goto(tween.elapsed + Time.deltaTime);
				}
				if (tween.complete)
				{
					_tweens.Remove(tween);
				}
			}
		}
	}
}
