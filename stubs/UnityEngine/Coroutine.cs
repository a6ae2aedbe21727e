// Stand-in for UnityEngine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and CustomYieldInstruction.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		/// <summary>
		/// Whether a routine that yielded this still waits; the plain ones wait one frame.
		/// </summary>
		internal virtual bool KeepWaiting
		{
			get { return false; }
		}
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	/// <summary>
	/// A running routine: a stack of enumerators, the innermost on top, and what its top last
	/// yielded.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _wait;
		private int _frame;
		private float _resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			_stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (_wait is Coroutine)
				{
					return ((Coroutine)_wait).done;
				}
				if (_wait is WaitForSeconds)
				{
					return Time.time >= _resumeAt;
				}
				return Time.frameCount > _frame && !(_wait is YieldInstruction && ((YieldInstruction)_wait).KeepWaiting);
			}
		}

		/// <summary>
		/// Steps the routine up to its next wait; a yielded enumerator runs nested, and its caller
		/// goes on when it ends.
		/// </summary>
		internal void Advance()
		{
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				bool hasNext;
				try
				{
					hasNext = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogError(e);
					break;
				}
				if (!hasNext)
				{
					_stack.Pop();
					continue;
				}
				_wait = top.Current;
				if (_wait is IEnumerator)
				{
					_stack.Push((IEnumerator)_wait);
					continue;
				}
				_frame = Time.frameCount;
				if (_wait is WaitForSeconds)
				{
					_resumeAt = Time.time + ((WaitForSeconds)_wait).seconds;
				}
				return;
			}
			done = true;
		}
	}
}
