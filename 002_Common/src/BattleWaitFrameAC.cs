/*
 * Gives callers routines for the go_hit and go_run triggers to yield on; ResetAnimator returns to
 * idle and resets both triggers.
 */
using System;
using System.Collections;
using UnityEngine;

public class BattleWaitFrameAC : BattleACBehaviour
{
    enum Trigger
    {
        go_hit,
        go_run
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("idle", Enum.GetNames(typeof(Trigger)));
    }

    public IEnumerator WaitForHit()
    {
        return GetTriggerRoutine(Trigger.go_hit);
    }

    public IEnumerator WaitForRun()
    {
        return GetTriggerRoutine(Trigger.go_run);
    }
}
