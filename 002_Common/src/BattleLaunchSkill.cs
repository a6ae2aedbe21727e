/*
 * Plays a skill-launch banner as a coroutine. It shows the object, fills in the player image, the
 * skill name and the skill text, and waits for the show animation routine to finish before hiding
 * itself again. Callers that yield on LaunchSkill block until the banner is gone.
 */
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Common.Settings.Tables;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleLaunchSkill : BattleACBehaviour {
    private enum Trigger {
        show
    }

    [HeavyDutyInspector.Comment("球員圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage ImgPlayer;

    [HeavyDutyInspector.Comment("技能名稱", HeavyDutyInspector.CommentType.Info)]
    public Text TxSkill;

    [HeavyDutyInspector.Comment("技能說明", HeavyDutyInspector.CommentType.Info)]
    public Text TxSkillDesc;

    public IEnumerator LaunchSkill(PlayerBase playerData, StringSkillTable.Row skill) {
        // Activation must come before ResetAnimator, which skips its reset while the object is
        // inactive in the hierarchy.
        this.gameObject.SetActive(true);
        this.ResetAnimator();
        
        AudioManagerEx.Play(AudioID.BattleSkill);
        playerData.AddPlayerImage(PlayerImageSize.GREAT, this.ImgPlayer);
        this.TxSkill.text = skill.Name;
        this.TxSkillDesc.text = skill.Story2;

        yield return StartCoroutine(GetTriggerRoutine(BattleLaunchSkill.Trigger.show, 1));

        this.gameObject.SetActive(false);
    }

    public override void ResetAnimator() {
        if (gameObject.activeInHierarchy) {
            ResetAnimatorAndTriggers("idle", System.Enum.GetNames(typeof(BattleLaunchSkill.Trigger)));
        }
    }

        


}
