/*
 * Shows sign-up progress while a season group forms. The Composition step shows the sign-up count
 * out of 16 with the composition flag. The SoonGame step shows 16 / 16 with the starting-soon
 * flag.
 */
using static Common.Data.Datas;
using static Common.Data.SeasonData.GameData;
using Engine.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGameWaitingPage : BasePage
{
    [Comment("報名人數")]
    public Text TxCount;

    [Comment("組成中旗標")]
    public GameObject CompositionFlag;

    [Comment("即將開打旗標")]
    public GameObject SoonGameFlag;

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        SeasonData.Game.Status
            .AddListener(this, (StatusData s) => {
                // Both flags are cleared on every status, so other steps hide them and leave the
                // count text unchanged.
                CompositionFlag.SetActive(false);
                SoonGameFlag.SetActive(false);

                switch (s.Step)
                {
                    case StatusStep.Composition:
                        // Composition statuses carry the current Signup count as Step2Data.
                        TxCount.text = "{1} / 16".ExCombineString(((Step2Data)s).Signup);
                        CompositionFlag.SetActive(true);
                        break;
                    case StatusStep.SoonGame:
                        TxCount.text = "16 / 16";
                        SoonGameFlag.SetActive(true);
                        break;
                }
            });
    }

    private void OnDisable()
    {
        SeasonData.Game.Status.RemoveAllListeners(this);
    }
}
