/*
 * Base for battle-screen components that drive their Animator through trigger routines. Subclasses
 * implement ResetAnimator to restore their animation state when the screen is shown.
 */
using System;
using Engine.Utility;
using UnityEngine;

/// <summary>
/// 進戰鬥畫面會用到的腳本行為繼承
/// </summary>
public abstract class BattleACBehaviour : MonoBehaviour
{
    private Animator _animator;
    /// <summary>
    /// 切換到畫面時重設用
    /// </summary>
    public abstract void ResetAnimator();

    /// <summary>
    /// Fetches the Animator on this GameObject on first use and caches it.
    /// </summary>
    protected Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }
    }

    protected BattleAnimatorTriggerRoutine GetTriggerRoutine(Enum trigger, float speed = 1f)
    {
        return new BattleAnimatorTriggerRoutine(animator, trigger.ToString(), speed);
    }

    protected void ResetAnimatorAndTriggers(string defaultState, string[] triggers)
    {
        // Does nothing while the object is inactive in the hierarchy, so its state and triggers
        // are left unchanged in that case.
        if (gameObject.activeInHierarchy)
        {
            animator.Play(defaultState);
            triggers.ForEach(t => animator.ResetTrigger(t));
        }
    }
}
