/*
 * Glove Animator with a single catch trigger; GoGot returns the routine for the caller to run, and
 * fielders use it for their out animation.
 */
using System;
using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class BattleGloveAC : BattleACBehaviour
{
    //eg. meeting/hitting/glove.anim
    enum Trigger
    {
        go_got,
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("idle", Enum.GetNames(typeof(Trigger)));
    }

    // 接到球
    public IEnumerator GoGot()
    {
        return GetTriggerRoutine(Trigger.go_got);
    }
}
