/*
 * Animates a base runner and tracks which base it stands on. Each move returns a routine that
 * plays the trigger and then stores the new Pos through a chained ActionRoutine. Pos therefore
 * shows the last finished move, not one still in progress. ResetAnimator and GoOut hide the
 * runner, and GoHitter shows it again at call time.
 */
using System;
using System.Collections;
using Battle.Enums;
using HeavyDutyInspector;
using DG.Tweening;
using UnityEngine;

//eg. prefabs/meeting/hitting/h3/P_r_h_all_91.prefab
public class BattleRunnerAC : BattlePlayerAC
{
    //eg. meeting/hitting/run.anim

    enum Trigger
    {
        go_out,
        go_1b,
        go_2b,
        go_3b,
        go_base,

        go_leave
    }

    public RunnerPos Pos
    {
        get; private set;
    }


    public override void ResetAnimator()
    {
        // Starts hidden at OUT, so GoHitter must be called before any base move can show the
        // runner.
        Pos = RunnerPos.OUT;
        ResetAnimatorAndTriggers("Out.Out", Enum.GetNames(typeof(Trigger)));
        gameObject.SetActive(false);
    }

    public IEnumerator GoHitter()
    {
        gameObject.SetActive(true);
        return CoroutineEx.SerialRoutines(GetTriggerRoutine(Trigger.go_base),
            new ActionRoutine(() => Pos = RunnerPos.HITTER));
    }

    public IEnumerator GoBase(RunnerPos pos, float speed = 1)
    {
        var trigger = Trigger.go_base;
        // Positions without their own case, such as HITTER or OUT, keep go_base, but Pos is still
        // set to the value passed in.
        switch (pos)
        {
            case RunnerPos.BASE:
                trigger = Trigger.go_base;
                break;
            case RunnerPos.BASE_1_RUNNER:
                trigger = Trigger.go_1b;
                break;
            case RunnerPos.BASE_2_RUNNER:
                trigger = Trigger.go_2b;
                break;
            case RunnerPos.BASE_3_RUNNER:
                trigger = Trigger.go_3b;
                break;
        }

        return CoroutineEx.SerialRoutines(GetTriggerRoutine(trigger, speed),
           new ActionRoutine(() => Pos = pos));
    }

    public IEnumerator GoOut()
    {
        return CoroutineEx.SerialRoutines(GetTriggerRoutine(Trigger.go_out),
            new ActionRoutine(() =>
            {
                Pos = RunnerPos.OUT;
                gameObject.SetActive(false);
            }));
    }

    public IEnumerator GoLeave()
    {
        return GetTriggerRoutine(Trigger.go_leave);
    }
}
