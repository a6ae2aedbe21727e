// Stand-in for UnityEngine's Animator and Animation: no clips are had, so each state plays out in one frame and a trigger's transition lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
		public float length;

		public bool IsName(string name)
		{
			return nameHash == Animator.StringToHash(name);
		}
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		private string _trigger;
		private int _triggerFrame;
		private int _stateHash;
		private int _enteredFrame;

		public Animator()
		{
			speed = 1f;
		}

		public float speed { get; set; }

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>
		/// Uses string.GetHashCode, which .NET does not promise to keep the same from one run to
		/// the next; Unity hashes a name to the same value in every run.
		/// </summary>
		public static int StringToHash(string name)
		{
			return name.GetHashCode();
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			_stateHash = StringToHash(stateName);
			_enteredFrame = Time.frameCount;
		}

		/// <summary>
		/// The trigger stays set through the next frame's transition, and is used up the frame
		/// after, entering the state of the same name.
		/// </summary>
		public void SetTrigger(string name)
		{
			_trigger = name;
			_triggerFrame = Time.frameCount;
		}

		public void ResetTrigger(string name)
		{
			if (_trigger == name)
			{
				_trigger = null;
			}
		}

		public void SetBool(string name, bool value)
		{
			_bools[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			_ints[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			return _ints.TryGetValue(name, out value) ? value : 0;
		}

		public bool GetBool(string name)
		{
			Refresh();
			bool value;
			return name == _trigger || (_bools.TryGetValue(name, out value) && value);
		}

		public bool IsInTransition(int layer)
		{
			Refresh();
			return _trigger != null && Time.frameCount > _triggerFrame;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			Refresh();
			// normalizedTime counts frames since the state was entered rather than a fraction of a
			// clip: after Play at frame 10, a query at frame 11 gives 1. length stays 0.
			return new AnimatorStateInfo { nameHash = _stateHash, normalizedTime = Time.frameCount - _enteredFrame };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer)
		{
			Refresh();
			return new AnimatorStateInfo { nameHash = _trigger == null ? 0 : StringToHash(_trigger) };
		}

		private void Refresh()
		{
			if (_trigger != null && Time.frameCount >= _triggerFrame + 2)
			{
				Play(_trigger, 0, 0);
				_enteredFrame = _triggerFrame + 2;
				_trigger = null;
			}
		}
	}

	public class Animation : Behaviour
	{
		private string _playing;
		private int _playFrame;

		public bool Play(string animation)
		{
			_playing = animation;
			_playFrame = Time.frameCount;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return _playing == name && Time.frameCount == _playFrame;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}
}
