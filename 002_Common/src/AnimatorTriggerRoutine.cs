/*
 * A hand-driven IEnumerator that fires an Animator trigger and reports completion once the state
 * it leads to has nearly finished on layer 0. MoveNext steps a small state machine. It sets the
 * trigger, then waits for a transition while the trigger still reads as set. It then applies speed
 * times multiplier and remembers the next state's hash. It finishes at 97.5% normalized time.
 * Pause sets animator.speed to zero only while running and restores it on resume. Stop marks the
 * routine complete.
 */
using System.Collections;
using UnityEngine;

public class AnimatorTriggerRoutine : System.Collections.IEnumerator, IAdvancedRoutine
{
	private enum TriggerState
	{
		None,
		WaitForTrigger,
		Running,
		Complete,
		Pause,
	}

	public Animator animator { get; private set; }

	private string _triggerName;
	private float _speed;
	private float _speedMultiple;
	private int _nameHash;
	private TriggerState _state;
	/// <summary>
	/// Holds the state to return to when Pause is cleared; it is None otherwise.
	/// </summary>
	private TriggerState _pauseState;

	public AnimatorTriggerRoutine(Animator animator, string triggerName, float speed, float speedMultiple)
	{
		this.animator = animator;
		_triggerName = triggerName;
		_speed = speed;
		_speedMultiple = speedMultiple;
	}

	public float Speed
	{
		get { return _speed; }
		set
		{
			_speed = value;
			// Speed reaches the animator only while Running; before that, it is applied when the
			// transition is detected.
			if (_state == TriggerState.Running)
				animator.speed = _speed * _speedMultiple;
		}
	}

	public float SpeedMultiple
	{
		get { return _speedMultiple; }
		set
		{
			_speedMultiple = value;
			if (_state == TriggerState.Running)
				animator.speed = _speed * _speedMultiple;
		}
	}

	public bool Finished { get { return _state == TriggerState.Complete; } }

	public bool Pause
	{
		get { return _state == TriggerState.Pause; }
		set
		{
			// Setting Pause to its current value, or on a finished routine, does nothing.
			if (Finished || (value && _state == TriggerState.Pause) || (value == false && _state != TriggerState.Pause))
				return;

			if (value)
			{
				if (_state == TriggerState.Running)
					animator.speed = 0f;
				_pauseState = _state;
				_state = TriggerState.Pause;
			}
			else
			{
				_state = _pauseState;
				_pauseState = TriggerState.None;
				if (_state == TriggerState.Running)
					animator.speed = _speed * _speedMultiple;
			}
		}
	}

	/// <summary>
	/// A paused routine is resumed first, so stopping it gives the animator back its speed.
	/// </summary>
	public void Stop()
	{
		Pause = false;
		_state = TriggerState.Complete;
	}

	public object Current
	{
		get { return null; }
	}


	public bool MoveNext()
	{
		switch (_state)
		{
			case TriggerState.None:
				animator.SetTrigger(_triggerName);
				_state = TriggerState.WaitForTrigger;
				break;
			case TriggerState.WaitForTrigger:
				// Advances only when layer 0 is mid-transition and the trigger parameter still
				// reads as set; otherwise it waits another frame.
				if (animator.IsInTransition(0) && animator.GetBool(_triggerName))
				{
					var nextInfo = animator.GetNextAnimatorStateInfo(0);
					// A zero-length next state counts as done at once, and the animator speed is
					// left unchanged.
					if (nextInfo.length == 0f)
					{
						_state = TriggerState.Complete;
					}
					else
					{
						animator.speed = _speed * _speedMultiple;
						_nameHash = nextInfo.nameHash;
						_state = TriggerState.Running;
					}
				}
				break;
			case TriggerState.Running:
				var currentInfo = animator.GetCurrentAnimatorStateInfo(0);
				// The hash check ignores frames still reporting the prior state during the
				// transition. Ending at 0.975 finishes just before the clip's last frame.
				if (currentInfo.nameHash == _nameHash && currentInfo.normalizedTime >= 0.975f)
				{
					Debug.Log(currentInfo.normalizedTime);
					_state = TriggerState.Complete;
				}
				break;
			case TriggerState.Complete:
				break;
			case TriggerState.Pause:
				break;
		}

		// True keeps the host coroutine running, including while paused.
		return _state != TriggerState.Complete;
	}

	public void Reset()
	{
		throw new System.NotImplementedException();
	}
}
