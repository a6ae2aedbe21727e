/*
 * Fielder at first, second or third base, adding a return trigger to the common fielder
 * animations.
 */
using System;
using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class BattleFielderB123AC : BattleFielderAC
{
    enum Trigger
    {
        go_return
    }

    public override void ResetAnimator()
    {
        base.ResetAnimator();

        // This second reset covers go_return, which is not in the base class's trigger list.
        ResetAnimatorAndTriggers("idle", Enum.GetNames(typeof(Trigger)));
    }

    public IEnumerator GoReturn()
    {
        return GetTriggerRoutine(Trigger.go_return);
    }
}
