// Stand-in for the engine's player loop: each frame runs Start once, then FixedUpdate and Update, then steps the coroutines, lays out dirty layout groups and destroys what was destroyed during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public static class FrameLoop
	{
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<Object> _destroyed = new List<Object>();

		internal static void Add(MonoBehaviour behaviour)
		{
			_behaviours.Add(behaviour);
		}

		internal static void DestroyAtEndOfFrame(Object obj)
		{
			_destroyed.Add(obj);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			coroutine.Advance();
			if (!coroutine.done)
			{
				_coroutines.Add(coroutine);
			}
			return coroutine;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine coroutine in _coroutines.FindAll(match))
			{
				coroutine.done = true;
			}
			_coroutines.RemoveAll(match);
		}

		/// <summary>
		/// Runs one frame.
		/// </summary>
		public static void Step()
		{
			float now = Time.realtimeSinceStartup;
			Time.deltaTime = Time.frameCount == 0 ? 0f : now - Time.time;
			Time.time = now;
			Time.frameCount++;

			_behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
			{
				if (!behaviour.started && behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					behaviour.RunMessage("Start");
				}
			}
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
			{
				if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
				{
					behaviour.RunMessage("FixedUpdate");
					behaviour.RunMessage("Update");
				}
			}
			foreach (Coroutine coroutine in _coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.Ready)
				{
					coroutine.Advance();
				}
			}
			_coroutines.RemoveAll(c => c.done);
			UI.LayoutGroup.RebuildDirty();
			foreach (Object obj in _destroyed.ToArray())
			{
				Object.DestroyImmediate(obj);
			}
			_destroyed.Clear();
		}

		/// <summary>
		/// Runs frames about sixty times a second for the given real time.
		/// </summary>
		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end)
			{
				Step();
				Thread.Sleep(16);
			}
		}

		/// <summary>
		/// Runs frames until the condition holds or the real time runs out; tells whether it held.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (!condition())
			{
				if (Time.realtimeSinceStartup >= end)
				{
					return false;
				}
				Step();
				Thread.Sleep(1);
			}
			return true;
		}
	}
}
