/*
 * Runs enumerators one after another by stepping their AdvancedRoutine wrappers inside its own
 * MoveNext, not as separate coroutines. Current forwards the running child's yielded value, so the
 * host coroutine honours that child's waits. Pause and Stop reach only the child at the running
 * index.
 */
using System.Collections;
using UnityEngine;

public class SerialRoutine : System.Collections.IEnumerator, IAdvancedRoutine
{
	private IAdvancedRoutine[] _targetRoutines;
	private int _runningIndex;
	private int _totalCount;
	private bool _isStop;
	private bool _isPause;
	private bool _hasNext = true;

	public SerialRoutine(params IEnumerator[] routines)
	{
		if (routines.ExIsNullOrEmpty() == false)
		{
			_totalCount = routines.Length;

			_targetRoutines = new AdvancedRoutine[_totalCount];

			for (int i = 0; i < _totalCount; i++)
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
				_targetRoutines[_runningIndex].Pause = value;
			}
		}
	}

	public void Stop()
	{
		if (Finished == false)
		{
			_isStop = true;
			_targetRoutines[_runningIndex].Stop();
		}
	}

	public object Current { get { return _isPause ? null : _targetRoutines[_runningIndex].Current; } }

	public bool MoveNext()
	{
		if (_isStop)
			return false;
		if (_isPause)
			return true;

		if (_targetRoutines == null)
			_hasNext = false;
		else
		{
			// When a child ends, the loop advances and steps the next child in the same call, so
			// no frame is lost between children. Passing the last index ends the routine with
			// false.
			do
			{
				if (_hasNext == false)
					_runningIndex++;

				if (_runningIndex >= _totalCount)
					break;

				_hasNext = _targetRoutines[_runningIndex].MoveNext();
			} while (_hasNext == false);
		}

		return _hasNext;
	}

	public void Reset()
	{
		throw new System.NotImplementedException();
	}
}
