/*
 * Fills a pair of level labels and experience bars showing a player's state before and after
 * feeding. OnInitial zeroes everything and OnMaxLevel fills both bars. OnSelectFood derives the
 * resulting level from the SBSettings level table, then fills each bar with the fraction of that
 * level's span already earned.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
public class EnhanceEaterLvInfoObj : MonoBehaviour {
    [HeavyDutyInspector.Comment("強化前等級", HeavyDutyInspector.CommentType.Info)]
	public Text BeforeLevel;

    [HeavyDutyInspector.Comment("強化後等級", HeavyDutyInspector.CommentType.Info)]
    public Text AfterLevel;

    [HeavyDutyInspector.Comment("強化前經驗條", HeavyDutyInspector.CommentType.Info)]
    public Image BeforeExpBar;

    [HeavyDutyInspector.Comment("強化後經驗條", HeavyDutyInspector.CommentType.Info)]
    public Image AfterExpBar;

    public void OnInitial() {
        BeforeLevel.text = "0";
        BeforeExpBar.fillAmount = 0;
        AfterLevel.text = "0";
        AfterExpBar.fillAmount = 0;
    }

    public void OnMaxLevel(PlayerDB player) {
        BeforeLevel.text = player.Level.ToString();
        BeforeExpBar.fillAmount = 1f;
        AfterLevel.text = player.Level.ToString();
        AfterExpBar.fillAmount = 1f;
    }

    public void OnSelectFood(PlayerDB player, int exp) {
        // The exp argument is on the same cumulative scale as player.Exp, because it is later
        // reduced by a level's cumulative threshold in the same way.
        int afterLevel = SBSettings.Level.GetLevelByExp(player.Born, exp, player.Level);

        BeforeLevel.text = player.Level.ToString();
        // Experience past this level's threshold is divided by the span to the next level; for
        // example, threshold 100, span 50 and Exp 125 give a fill of 0.5.
        BeforeExpBar.fillAmount = (float)(player.Exp - SBSettings.Level.GetExp(player.Born, player.Level)) / (float)SBSettings.Level.GetLevelAToBExp(player.Born, player.Level, player.Level + 1);
        // At or beyond the born-specific cap, the bar is shown full instead of being measured
        // against a level past the cap.
        if (afterLevel >= SBSettings.Const.GetMaxBornLevel(player.Born)) {
            AfterLevel.text = afterLevel.ToString();
            AfterExpBar.fillAmount = 1f;
        } else {
            AfterLevel.text = afterLevel.ToString();
            // Mirrors the before-bar formula, but uses the predicted level and the supplied exp.
            AfterExpBar.fillAmount = (float)(exp - SBSettings.Level.GetExp(player.Born, afterLevel)) / (float)SBSettings.Level.GetLevelAToBExp(player.Born, afterLevel, afterLevel + 1);
        }
    }
}
