/*
 * Base for fielder animators: adds enter and leave triggers to the player display and owns a glove
 * whose catch animation GoOut plays.
 */
using System;
using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class BattleFielderAC : BattlePlayerAC
{
    enum Trigger
    {
        go_leave,
        go_enter,
    }

    [Comment("手套", CommentType.Info)]
    public BattleGloveAC Glove;

    public override void ResetAnimator()
    {
        // Glove must be assigned; it is reset before the fielder's own Animator.
        Glove.ResetAnimator();
        ResetAnimatorAndTriggers("idle", Enum.GetNames(typeof(Trigger)));
    }

    public virtual IEnumerator GoEnter()
    {
        return GetTriggerRoutine(Trigger.go_enter);
    }

    public virtual IEnumerator GoLeave()
    {
        return GetTriggerRoutine(Trigger.go_leave);
    }

    public virtual IEnumerator GoOut()
    {
        return Glove.GoGot();
    }
}
