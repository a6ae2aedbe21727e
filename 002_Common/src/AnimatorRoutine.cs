/*
 * Sets an Animator trigger on construction, then works as an enumerator that returns true until
 * the trigger has been consumed and the layer-0 state's normalized time reaches loopTime. Pausing
 * freezes the animator by setting its speed to zero and restores the saved speed later. Stop
 * unpauses before ending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorRoutine : IEnumerator, IAdvancedRoutine
{
    Animator animator;
    string triggerName;
    float loopTime;
    bool _isStop;
    bool _isPause;
    float _normalSpeed;
    bool _hasNext = true;
    
    public AnimatorRoutine(Animator animator, string triggerName, float loopTime = 1)
    {
        this.animator = animator;
        this.triggerName = triggerName;
        this.loopTime = loopTime;

        animator.SetTrigger(triggerName);
    }

    public bool Finished { get { return !_hasNext || _isStop; } }

    public bool Pause
    {
        get
        {
            return _isPause;
        }
        set
        {
            if (_isPause != value)
            {
                if (value)
                {
                    // The speed before pausing is saved so that resuming restores it instead of
                    // forcing 1.
                    _normalSpeed = animator.speed;
                    animator.speed = 0;
                }
                else
                {
                    animator.speed = _normalSpeed;
                }
            }
            _isPause = value;
        }
    }
    public void Stop()
    {
        if (!Finished)
        {
            Pause = false;
            _isStop = true;
        }
    }

    public object Current
    {
        get
        {
            return null;
        }
    }

    public bool MoveNext()
    {
        if (_isStop) return false;
        if (_isPause) return true;

        // A trigger stays set until the animator consumes it in a transition, so this waits until
        // that transition has begun.
        if (animator.GetBool(triggerName)) return true;
        
        // With the default loopTime of 1, the routine ends once the current state has played
        // through once, and a loopTime of 2 waits for two loops.
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < loopTime) return true;
        
        _hasNext = false;
        return false;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }
}
