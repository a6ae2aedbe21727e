/*
 * Coroutine step that fires one Animator trigger and keeps yielding until the state that trigger
 * leads to has nearly finished. MoveNext moves through None, WaitForTrigger, Running and Complete.
 * It sets the trigger, waits until the Animator consumes it, records the hash of the state it
 * entered, then completes at 97.5% normalized time or as soon as the state changes. Each instance
 * joins a static list when constructed and leaves it on completion. The static SpeedMultiple and
 * PauseAll setters use that list to rescale every running animator at once.
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Utility;
using System;
using UnityEngine;

/// <summary>
/// 戰鬥時使用的Animator行為控制<br/>
/// 配合<c>BattleACBehaviour</c>使用
/// </summary>
public class BattleAnimatorTriggerRoutine : IEnumerator, IAdvancedRoutine
{
    enum TriggerState
    {
        None,
        WaitForTrigger,
        Running,
        Complete,
    }

    private Animator _animator;
    private string _triggerName;
    private int _nameHash;
    private float _speed;
    private TriggerState _state;

    /// <summary>
    /// Routines between construction and completion. StopAll marks each one complete and empties
    /// the list.
    /// </summary>
    private static List<BattleAnimatorTriggerRoutine> _runningRoutine = new List<BattleAnimatorTriggerRoutine>();
    private static float _speedMultiple = 1f;
    /// <summary>
    /// 設定動畫播放速度, 1f = 100%
    /// </summary>
    public static float SpeedMultiple
    {
        get { return _speedMultiple; }
        set
        {
            // While paused, a new value is only saved for resume, and _speedMultiple stays 0 so
            // the animators stay stopped.
            if (PauseAll)
            {
                _pauseSpeedMultiple = value;
            }
            else
            {
                _speedMultiple = value;
            }

            // Animator.PlaySpeed這功能不知道為什麼只要停一下這次設的值就會失效
            // Ex:播速度設為0時暫停,恢復時要重設0之前的值才有效
            _runningRoutine.ForEach(r => r.ResetPlaySpeed());
        }
    }

    private static bool _isPausing = false;
    private static float _pauseSpeedMultiple = 1f;
    /// <summary>
    /// 暫停全部的動態
    /// </summary>
    public static bool PauseAll
    {
        get { return _isPausing; }
        set
        {
            // Repeated sets are ignored, so a second pause cannot overwrite the saved speed with
            // 0.
            if (_isPausing == value) return;
            if (value)
            {
                _pauseSpeedMultiple = _speedMultiple;  // 暫停前先記下原播速度值
                SpeedMultiple = 0f;                    // 播速度變為0達到暫停
                _isPausing = true;
            }
            else
            {
                // The flag is cleared first so that the SpeedMultiple setter writes the restored
                // value into _speedMultiple rather than back into the pause slot.
                _isPausing = false;
                SpeedMultiple = _pauseSpeedMultiple;  // 恢復播放後呼叫ResetPlaySpeed()重設播速度
            }
        }
    }

    public static void StopAll()
    {
        _runningRoutine.ForEach(r => r.Stop());
        _runningRoutine.Clear();
    }

    /// <summary>
    /// 檢查是否需要重設播速度
    /// </summary>
    public void ResetPlaySpeed()
    {
        // Example: a routine speed of 1.5 with a multiple of 2 gives an animator speed of 3. While
        // paused the multiple is 0, so the result is 0.
        var speed = _speed * _speedMultiple;
        if (_animator.speed != speed)
        {
            _animator.speed = speed;
        }
    }

    public BattleAnimatorTriggerRoutine(Animator animator, string triggerName, float speed)
    {
        _animator = animator;
        _triggerName = triggerName;
        _speed = speed;
        _runningRoutine.Add(this);
    }

    public bool Finished
    {
        get { return _state == TriggerState.Complete; }
    }

    public bool Pause { get; set; }

    public void Stop()
    {
        _state = TriggerState.Complete;
    }

    public object Current
    {
        get { return null; }
    }

    public bool MoveNext()
    {
        if (_state == TriggerState.None)
        {
            _animator.SetTrigger(_triggerName);
            _state = TriggerState.WaitForTrigger;
        }

        // The trigger counts as consumed once GetBool reports it cleared. If the entered state has
        // zero length, the routine completes at once.
        if (_state == TriggerState.WaitForTrigger && !_animator.GetBool(_triggerName))
        {
            var info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.length == 0)
            {
                _state = TriggerState.Complete;
            }
            else
            {
                _nameHash = info.nameHash;
                _state = TriggerState.Running;
                ResetPlaySpeed();
            }
        }

        if (_state == TriggerState.Running)
        {
            var info = _animator.GetCurrentAnimatorStateInfo(0);
            // Completes near the end of the recorded state, or as soon as the Animator has moved
            // on to any other state.
            if ((info.nameHash == _nameHash && info.normalizedTime >= 0.975f)
                || (info.nameHash != _nameHash))
            {
                _state = TriggerState.Complete;
            }
        }

        if (_state == TriggerState.Complete)
        {
            _runningRoutine.Remove(this);
        }

        return _state != TriggerState.Complete;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }
}
