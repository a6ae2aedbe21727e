/*
 * Score display for one team with an attacking-side flag; a changed positive score plays a jump
 * animation.
 */
using System;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class BattleSmallScoreAC : BattleACBehaviour
{
    enum Trigger
    {
        go_jump,
    }

    [Comment("分數", CommentType.Info)]
    public Text TxScore;
    [Comment("攻擊方旗標", CommentType.Info)]
    public GameObject AttackingFlag;

    public void SetScore(int score)
    {
        // Comparing with the shown text keeps repeated calls from replaying the jump; a reset to 0
        // changes the text without a jump.
        if (TxScore.text != score.ToString())
        {
            TxScore.text = score.ToString();
            if (score > 0)
            {
                StartCoroutine(GetTriggerRoutine(Trigger.go_jump));
            }
        }
    }

    public void SetAttack(bool isAttacking)
    {
        AttackingFlag.SetActive(isAttacking);
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("idle", Enum.GetNames(typeof(Trigger)));
    }
}
