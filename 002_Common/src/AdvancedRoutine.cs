/*
 * Wraps another IEnumerator so it can be paused or stopped from outside. While paused, MoveNext
 * returns true without advancing the inner routine, and Current yields null. Pause and Stop are
 * passed on to the inner routine when it also implements IAdvancedRoutine, so nested wrappers
 * pause and stop together.
 */
using System.Collections;
using System.Collections.Generic;

public class AdvancedRoutine : IEnumerator, IAdvancedRoutine
{
    private IEnumerator _targetRoutine;
    private bool _isStop;
    private bool _isPause;
    private bool _hasNext = true;
    
    public AdvancedRoutine(IEnumerator routine)
    {
        _targetRoutine = routine;
    }

    public bool Finished { get { return !_hasNext || _isStop; } }

    public bool Pause
    {
        get { return _isPause; }
        set
        {
            // Changes are ignored once the routine is finished, and setting the same value again
            // is not passed on.
            if (!Finished && _isPause != value)
            {
                _isPause = value;
                if (_targetRoutine is IAdvancedRoutine)
                    ((IAdvancedRoutine)_targetRoutine).Pause = value;
            }

        }
    }

    public object Current
    {
        get
        {
            return _isPause ? null : _targetRoutine.Current;
        }
    }

    public bool MoveNext()
    {
		if (_isStop) return false;
        if (_isPause) return true;

        // A null inner routine counts as already done: the first unpaused MoveNext returns false
        // and Finished becomes true.
        if (_targetRoutine == null)
        {
            _hasNext = false;
        }
        else
        {
            _hasNext = _targetRoutine.MoveNext();
        }

        return _hasNext;
    }

    public void Reset()
    {
        throw new System.NotSupportedException();
    }

    public void Stop()
    {
        if (!Finished)
        {
            _isStop = true;
            if (_targetRoutine is IAdvancedRoutine)
                ((IAdvancedRoutine)_targetRoutine).Stop();
        }
    }
}
