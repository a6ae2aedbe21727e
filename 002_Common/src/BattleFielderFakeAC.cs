using System.Collections;
using HeavyDutyInspector;

public class BattleFielderFakeAC : BattleFielderAC
{
    // 什麼都不做，只是用來代替指定打擊的角色
    [Comment("用來代替指定打擊的假球員", CommentType.Error)]
    public string ItIsFake = "假球員";

    public override void ResetAnimator()
    {
        //間諜球員不需要重置，否則會被重置到idle
    }

    public override void RefreshSkillEffects()
    {
        
    }

    public override IEnumerator GoEnter()
    {
        // Finishes on its first step, so callers can yield on it like on a real fielder.
        yield break;
    }

    public override IEnumerator GoLeave()
    {
        yield break;
    }

    public override IEnumerator GoOut()
    {
        yield break;
    }
}
