/*
 * Keeps a running out count capped at 3 and passes it on to the Animator and the fly-out numeral.
 */
using UnityEngine;

public class BattleOutsAC : BattleACBehaviour
{
    public BattleFlyOutsAC FlyOuts;

    private int _outs;

    public void SetOuts(int outs)
    {
        // Adds rather than replaces: 2 outs plus 2 gives 4, which is clamped to 3.
        _outs += outs;
        _outs = _outs > 3 ? 3 : _outs;
        animator.SetInteger("outs", _outs);
        FlyOuts.FlyOuts(_outs);
    }

    public override void ResetAnimator()
    {
        _outs = 0;
        animator.SetInteger("outs", 0);
    }
}
