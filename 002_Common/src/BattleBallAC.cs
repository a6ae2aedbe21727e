/*
 * Drives the ball's Animator for pitches, throws to fielders and batted-ball flights by mapping
 * game positions and hit results to Trigger names. Most methods return the routine from
 * GetTriggerRoutine without starting it, so the caller must run or yield it. GoPitchingHitting is
 * the exception: it starts the routine on this component. A child Trail follows the ball: Awake
 * reads its base lifetime once, Speed rescales it, and ResetAnimator clears the trail.
 */
using System;
using System.Collections;
using Battle.Datas;
using Battle.Enums;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class BattleBallAC : BattleACBehaviour
{
    /// <summary>
    /// Members are turned into strings by ToString and Enum.GetNames, so each name must match an
    /// Animator trigger parameter; renaming one breaks that link.
    /// </summary>
    enum Trigger
    {
        go_1b,
        go_2b,
        go_3b,
        go_c,
        go_ss,
        go_rf,
        go_cf,
        go_lf,
        go_p,

        fly_r,
        fly_n,
        fly_h,
        fly_ht,
        fly_out,
        fly_homerun,



        go_fly_1b,
        go_fly_2b,
        go_fly_3b,
        go_fly_c,
        go_fly_ss,
        go_fly_rf,
        go_fly_cf,
        go_fly_lf,
        go_fly_p
    }

    private Trail _trail;

    private float _trailLifeTime;

    private void Awake()
    {
        // Searches inactive children too and takes the first Trail found, so the prefab needs at
        // least one or the indexing throws.
        _trail = GetComponentsInChildren<Trail>(true)[0];
        // Lifetime at speed 1, kept so Speed always rescales from the base value rather than from
        // an already changed one.
        _trailLifeTime = _trail.TrailData.Lifetime;
    }

    public override void ResetAnimator()
    {
        if (_trail != null)
        {
            _trail.ResetTrail();
        }

        // Returns to the P (default).P state and hands over every Trigger name for resetting.
        ResetAnimatorAndTriggers("P (default).P", Enum.GetNames(typeof(Trigger)));
    }

    // 讓球變速
    public float Speed 
    {
        set 
		{
			if( _trail != null )
			{
				// Lifetime is divided by the speed: a base of 0.6 s at Speed 2 gives 0.3 s.
				_trail.TrailData.Lifetime = _trailLifeTime / value;
			}
        }
    }

    // 投球
    public IEnumerator GoPitching()
    {
        DebugEx.LogWarning("投球");
        // A pitch uses the same go_c trigger as a throw to the catcher.
        return GetTriggerRoutine(Trigger.go_c);
    }

    // UI專用
    public void GoPitchingHitting()
    {
        // The routine starts here, so the caller gets nothing to wait on.
        StartCoroutine(GetTriggerRoutine(Trigger.go_c));
    }

    // meeting/hitting/ball_go_out.anim
    public IEnumerator GoThrowing(FielderPos pos, float speed = 1)
    {
        DebugEx.LogWarning("傳球到:", pos);
        // Only these eight fielder positions are mapped; any other value throws.
        switch (pos)
        {
            case FielderPos.BASE_1: return GetTriggerRoutine(Trigger.go_1b, speed);
            case FielderPos.BASE_2: return GetTriggerRoutine(Trigger.go_2b, speed);
            case FielderPos.BASE_3: return GetTriggerRoutine(Trigger.go_3b, speed);
            case FielderPos.SHORTSTOP: return GetTriggerRoutine(Trigger.go_ss, speed);
            case FielderPos.RIGHT_FIELDER: return GetTriggerRoutine(Trigger.go_rf, speed);
            case FielderPos.CENTER_FIELDER: return GetTriggerRoutine(Trigger.go_cf, speed);
            case FielderPos.LEFT_FIELDER: return GetTriggerRoutine(Trigger.go_lf, speed);
            case FielderPos.CATCHER: return GetTriggerRoutine(Trigger.go_c, speed);
            default: throw new NotSupportedException("未知的傳球球路");
        }
    }

    // meeting/hitting/ball_go_out.anim
    public IEnumerator GoFly(Cmd2348Data data, float speed = 1)
    {
        DebugEx.LogWarning("打擊方向/結果:", data.HitDirection, data.HitResult);
        // This switch sets the direction trigger directly at call time, before the returned
        // routine runs; the second switch then picks the flight shape from the hit result.
        switch (data.HitDirection)
        {
            case Cmd2Main.B1: 
                animator.SetTrigger(Trigger.go_fly_1b.ToString());
                break;
            case Cmd2Main.B2:
                animator.SetTrigger(Trigger.go_fly_2b.ToString());
                break;
            case Cmd2Main.SS:
                animator.SetTrigger(Trigger.go_fly_ss.ToString());
                break;
            case Cmd2Main.B3:
                animator.SetTrigger(Trigger.go_fly_3b.ToString());
                break;
            case Cmd2Main.C:
                animator.SetTrigger(Trigger.go_fly_c.ToString());
                break;
            case Cmd2Main.RF:
                animator.SetTrigger(Trigger.go_fly_rf.ToString());
                break;
            case Cmd2Main.CF:
                animator.SetTrigger(Trigger.go_fly_cf.ToString());
                break;
            case Cmd2Main.LF:
                animator.SetTrigger(Trigger.go_fly_lf.ToString());
                break;
            case Cmd2Main.P:
                animator.SetTrigger(Trigger.go_fly_p.ToString());
                break;
            // IGNORE sets no direction trigger but still goes on to the hit-result switch.
            case Cmd2Main.IGNORE:
                break;
            // A ball going out past first or third reuses that base's direction trigger and then
            // takes the fly_out flight, whatever HitResult holds.
            case Cmd2Main.B1_OUTSIDE:
                animator.SetTrigger(Trigger.go_fly_1b.ToString());
                return GetTriggerRoutine(Trigger.fly_out, speed);
            case Cmd2Main.B3_OUTSIDE:
                animator.SetTrigger(Trigger.go_fly_3b.ToString());
                return GetTriggerRoutine(Trigger.fly_out, speed);
            default: throw new NotSupportedException("未知的飛行球路");
        }

        // Rolling plays (grounders, bunts, errors, PB) use fly_r, line drives use fly_n, FLY_2B,
        // FLY_3B and caught fly balls use fly_h, and FLY_1B uses fly_ht.
        switch (data.HitResult)
        {
            case Cmd2Sub.GROUND_1B:
            case Cmd2Sub.GROUND_THROUGH_1B:
            case Cmd2Sub.BUNT_1B:
            case Cmd2Sub.ERROR:
            case Cmd2Sub.BUNT:
            case Cmd2Sub.PB:
            case Cmd2Sub.INFIELD_GROUND_KILL:
            case Cmd2Sub.INFIELD_GROUND_FC:
            case Cmd2Sub.INFIELD_GROUND_DOUBLE_KILL:
            case Cmd2Sub.TRIPLE_KILL:
                return GetTriggerRoutine(Trigger.fly_r, speed);
            case Cmd2Sub.LINE_1B:
                return GetTriggerRoutine(Trigger.fly_n, speed);
            case Cmd2Sub.INFIELD_LINE_DOUBLE_KILL:
                return GetTriggerRoutine(Trigger.fly_n, speed);
            case Cmd2Sub.FLY_2B:
            case Cmd2Sub.FLY_3B:
                return GetTriggerRoutine(Trigger.fly_h, speed);
            case Cmd2Sub.FLY_1B:
                return GetTriggerRoutine(Trigger.fly_ht, speed);

            case Cmd2Sub.BUNT_OUT:
            case Cmd2Sub.INFIELD_FLY_KILL:
            case Cmd2Sub.OUTFIELDER_FLY_KILL:
            case Cmd2Sub.FOUL_KILL:
            case Cmd2Sub.OUTFIELDER_FLY_SACRIFICE:
            case Cmd2Sub.OUTFIELDER_FLY_THROWING:
                return GetTriggerRoutine(Trigger.fly_h, speed);

            case Cmd2Sub.HOMERUN:
                return GetTriggerRoutine(Trigger.fly_homerun, speed);
            // An unlisted result throws even though a direction trigger was already set above.
            default: throw new NotSupportedException("未知的球路類型");
        }
    }
}
