// Stand-in for HOTween (Holoville): a tween moves a named property of its target to the end value over its duration on the frame loop, then calls back.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInOutQuad,
	}

	public class TweenEvent
	{
		public object parms { get; internal set; }
	}

	public static class TweenDelegate
	{
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseInOutQuad;
		internal TweenDelegate.TweenCallbackWParms onComplete;
		internal object[] onCompleteParms;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			ease = p_easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onComplete = p_function;
			onCompleteParms = p_funcParms;
			return this;
		}
	}

	public static class HOTween
	{
		public static void To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static void To(object p_target, float p_duration, TweenParms p_parms)
		{
			Runner.Add(new Tweening(p_target, p_duration, p_parms));
		}

		/// <summary>
		/// One running tween: float, Vector2 and Vector3 properties move from their value at the
		/// start to the end value.
		/// </summary>
		private sealed class Tweening
		{
			private readonly object _target;
			private readonly float _duration;
			private readonly TweenParms _parms;
			private readonly List<object> _starts = new List<object>();
			private float _elapsed;

			public Tweening(object target, float duration, TweenParms parms)
			{
				_target = target;
				_duration = duration;
				_parms = parms;
				foreach (KeyValuePair<string, object> prop in parms.props)
				{
					_starts.Add(Property(prop.Key).GetValue(target, null));
				}
			}

			/// <summary>
			/// Only public instance properties are looked up here, so a field name gives null and
			/// the GetValue or SetValue call on it throws; HOTween also tweens public fields.
			/// </summary>
			private PropertyInfo Property(string name)
			{
				return _target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			}

			public bool Step(float deltaTime)
			{
				_elapsed = Math.Min(_duration, _elapsed + deltaTime);
				float t = _duration <= 0 ? 1 : _elapsed / _duration;
				if (_parms.ease == EaseType.EaseInOutQuad)
				{
					t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
				}
				for (int i = 0; i < _starts.Count; i++)
				{
					Property(_parms.props[i].Key).SetValue(_target, Lerp(_starts[i], _parms.props[i].Value, t), null);
				}
				if (_elapsed < _duration)
				{
					return true;
				}
				if (_parms.onComplete != null)
				{
					_parms.onComplete(new TweenEvent { parms = _parms.onCompleteParms });
				}
				return false;
			}

			/// <summary>
			/// Any other start value is unboxed as a float, so an int or Color property throws
			/// here; HOTween also tweens those types.
			/// </summary>
			private static object Lerp(object from, object to, float t)
			{
				if (from is Vector2)
				{
					return (Vector2)from + ((Vector2)to - (Vector2)from) * t;
				}
				if (from is Vector3)
				{
					return (Vector3)from + ((Vector3)to - (Vector3)from) * t;
				}
				return (float)from + (Convert.ToSingle(to) - (float)from) * t;
			}
		}

		private sealed class Runner : MonoBehaviour
		{
			private static Runner _instance;
			private readonly List<Tweening> _tweens = new List<Tweening>();

			public static void Add(Tweening tween)
			{
				if (_instance == null)
				{
					_instance = new GameObject("HOTween").AddComponent<Runner>();
				}
				_instance._tweens.Add(tween);
			}

			private void Update()
			{
				_tweens.RemoveAll(t => !t.Step(Time.deltaTime));
			}
		}
	}
}
