/*
 * Wraps an Action as an enumerator that runs it once after a set number of MoveNext calls. It also
 * exposes Pause and Stop flags through IAdvancedRoutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ActionRoutine : IEnumerator, IAdvancedRoutine
{
    private Action _action;
    private int _delayFrame;
    private bool _isFinished;
    private int _passFrame;

    public ActionRoutine(Action action) : this(action, 0)
    {
    }

    public ActionRoutine(Action action, int delayFrame)
    {
        _action = action;
        _delayFrame = delayFrame;
        _passFrame = 0;
    }

    public bool Finished { get { return _isFinished; } }

    public bool Pause { get; set; }

    public void Stop()
    {
        _isFinished = true;
    }

    public object Current { get { return null; } }

    public bool MoveNext()
    {
        if (_isFinished) return false;
        if (Pause) return true;

        // The action runs on call delay+1. With delay 2, calls one and two return true, and the
        // third runs the action and returns false because _passFrame becomes 3.
        if (_passFrame == _delayFrame && _action != null)
        {
            _action();
            _isFinished = true;
        }

        _passFrame++;
        return _passFrame <= _delayFrame;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }
}
