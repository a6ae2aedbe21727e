/*
 * Runs several enumerators side by side. Each is wrapped in an AdvancedRoutine, and the first
 * MoveNext starts them all through CoroutineEx. Later calls return true while any child is
 * unfinished. Pause and Stop are forwarded to every child. While paused, MoveNext returns true
 * without checking the children.
 */
using System.Collections;
using UnityEngine;

public class ParallelRoutine : System.Collections.IEnumerator, IAdvancedRoutine
{
	private IAdvancedRoutine[] _targetRoutines;
	private bool _isRunning;
	private bool _isStop;
	private bool _isPause;
	private bool _hasNext = true;

	public ParallelRoutine(params IEnumerator[] routines)
	{
		if (routines.ExIsNullOrEmpty() == false)
		{
			int count = routines.Length;
			_targetRoutines = new AdvancedRoutine[count];

			for (int i = 0; i < count; i++)
			{
				_targetRoutines[i] = new AdvancedRoutine(routines[i]);
			}
		}
	}

	public bool Finished { get { return _hasNext == false || _isStop; } }

	public bool Pause
	{
		get { return _isPause; }
		set
		{
			if (Finished == false && _isPause != value)
			{
				_isPause = value;
				foreach (var attr in _targetRoutines)
				{
					attr.Pause = value;
				}
			}
		}
	}

	public void Stop()
	{
		if (Finished == false)
		{
			_isStop = true;
			foreach (var attr in _targetRoutines)
			{
				attr.Stop();
			}
		}
	}

	public object Current
	{
		get { return null; }
	}

	public bool MoveNext()
	{
		if (_isStop)
			return false;
		if (_isPause)
			return true;

		// With no routines, the first MoveNext ends the routine.
		if (_targetRoutines == null)
			_hasNext = false;
		else if (_isRunning == false)
		{
			_isRunning = true;
			_hasNext = true;
			// The children start only when this routine is first stepped, not when it is
			// constructed.
			foreach (var r in _targetRoutines)
			{
				CoroutineEx.StartCoroutine(r);
			}
		}
		else
		{
			_hasNext = false;
			foreach (var r in _targetRoutines)
			{
				if (r.Finished == false)
				{
					_hasNext = true;
					break;
				}
			}
		}

		return _hasNext;
	}

	public void Reset()
	{
		throw new System.NotImplementedException();
	}
}
