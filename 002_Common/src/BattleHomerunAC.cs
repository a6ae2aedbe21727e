/*
 * Plays a one-shot homerun animation: Show activates the object, waits on the trigger routine,
 * then hides it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleHomerunAC : BattleACBehaviour
{
    enum Trigger
    {
        homerun,
        
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("default", Enum.GetNames(typeof(Trigger)));
    }

    public IEnumerator Show()
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
        yield return StartCoroutine(GetTriggerRoutine(Trigger.homerun));
        gameObject.SetActive(false);
    }
}
