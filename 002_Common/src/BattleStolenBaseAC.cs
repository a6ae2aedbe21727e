/*
 * Plays a one-shot stolen-base animation: Show activates the object, waits on the run trigger
 * routine, then hides it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleStolenBaseAC : BattleACBehaviour
{
    enum Trigger
    {
        run,
        
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("default", Enum.GetNames(typeof(Trigger)));
    }

    public IEnumerator Show()
    {
        // Nothing happens until the caller iterates Show.
        gameObject.SetActive(true);
        yield return StartCoroutine(GetTriggerRoutine(Trigger.run));
        gameObject.SetActive(false);
    }
}
