/*
 * Shows evolution odds and a guaranteed-success gauge, with every rate as a percentage capped at
 * 100. OnSelectEater stores the clamped base rate and fills the before bar. OnSelectDuck adds the
 * duck's contribution for the after bar and forces 100 plus the tip once the base reaches 100.
 * OnCancelDuck restores the label to the stored rate, and OnCancelEater zeroes it.
 */
using UnityEngine;
using Common.Settings;

public class EvolutionBaseObj : MonoBehaviour {
    [HeavyDutyInspector.Comment("轉生成功率", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text EvolutionRate;

    [HeavyDutyInspector.Comment("轉生成功後成長提升率", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text PotentialUpgradeRate;

    [HeavyDutyInspector.Comment("必成功TIP", HeavyDutyInspector.CommentType.Info)]
    public GameObject SuccessTip;

    [HeavyDutyInspector.Comment("保底機率", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text UIRate;

    [HeavyDutyInspector.Comment("增加前保底條", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UIBeforeBar;

    [HeavyDutyInspector.Comment("增加後保底條", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UIAfterBar;


    /// <summary>
    /// Clamped base rate kept from OnSelectEater so that OnCancelDuck can put the label back.
    /// </summary>
    private int _beforeRate;

    public void Initial() {
        EvolutionRate.text = "0";
        PotentialUpgradeRate.text = "0";
        SuccessTip.SetActive(false);
        UIRate.text = 0 + "%";
        UIBeforeBar.fillAmount = 0;
        UIAfterBar.fillAmount = 0;
    }
    public void OnSelectEater(int beforeEvBaseRate) {
        // Values above 100 are clamped, so 130 shows as 100% with a full before bar.
        beforeEvBaseRate = beforeEvBaseRate > 100 ? 100 : beforeEvBaseRate;
        UIRate.text = beforeEvBaseRate + "%";
        UIBeforeBar.fillAmount = beforeEvBaseRate / 100f;
        _beforeRate = beforeEvBaseRate;
    }

    public void OnCancelEater() {
        UIRate.text = "0%";
        UIBeforeBar.fillAmount = 0;
        _beforeRate = 0;
    }

    public void OnSelectDuck(int evRate, int upgradeRate, int beforeEvBaseRate, int addEvBaseRate) {
        // A base rate of 100 or more overrides evRate and shows 100.
        EvolutionRate.text = beforeEvBaseRate >= 100 ? "100" : evRate.ToString();
        PotentialUpgradeRate.text = upgradeRate.ToString();
        SuccessTip.SetActive(beforeEvBaseRate >= 100);
        // The sum is capped, so a base of 80 plus 35 shows 100% with a fill of 1.0.
        int afterRate = beforeEvBaseRate + addEvBaseRate > 100 ? 100 : beforeEvBaseRate + addEvBaseRate;
        UIRate.text = afterRate + "%";
        UIAfterBar.fillAmount = afterRate / 100f;
    }

    public void OnCancelDuck() {
        EvolutionRate.text = "0";
        PotentialUpgradeRate.text = "0";
        SuccessTip.SetActive(false);
        UIRate.text = _beforeRate + "%";
        // Only the after bar is cleared; the before bar set by OnSelectEater stays as it was.
        UIAfterBar.fillAmount = 0;
    }

    public void ShowTip() {
        TipManager.ShowTip(Tip.TipID.NormalTip, SBSettings.String[16077].Msg,new Vector3(-80,240,0));
    }
    public void HideTip() {
    }
}
