/// <summary>
/// Bat Animator with a full and a short swing; each Go method starts its routine here, so callers
/// cannot wait for it to finish.
/// </summary>
public class BattleBatAC : BattleACBehaviour
{
    enum Trigger
    {
        go_hit,
        go_shorthit
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("idle", System.Enum.GetNames(typeof(Trigger)));
    }


    public void GoHit()
    {
        StartCoroutine(GetTriggerRoutine(Trigger.go_hit));
    }

    public void GoShortHit()
    {
        StartCoroutine(GetTriggerRoutine(Trigger.go_shorthit));
    }
}
