/*
 * Shows one signed stat change and passes the same number to the Animator.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class BattleSkillValueAC : BattleACBehaviour
{
    [Comment("數值", CommentType.Info)]
    public Text TxValue;

    public void SetValue(int value)
    {
        // Positive values get a plus sign: 5 shows +5, -3 shows -3 and 0 shows 0.
        TxValue.text = (value > 0 ? "+" : string.Empty) + value;
        animator.SetInteger("value", value);
    }
    
    public override void ResetAnimator()
    {
        TxValue.text = "0";
        animator.SetInteger("value", 0);
    }
}
