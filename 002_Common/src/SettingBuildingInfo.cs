/*
 * Shows the Effect object while the SettingsInviteReward flag is true, and follows the flag for as
 * long as the component is enabled.
 */
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class SettingBuildingInfo : MonoBehaviour
{
    [HeavyDutyInspector.Comment("領取元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject Effect;

    private void OnEnable()
    {
        AllBuildStatus.SettingsInviteReward.AddListener(this, UpdateIcon);
        // Applies the current value at once so the icon is right before any change arrives.
        UpdateIcon(AllBuildStatus.SettingsInviteReward.Value);
    }

    private void OnDisable()
    {
        AllBuildStatus.SettingsInviteReward.RemoveListener(this, UpdateIcon);
    }

    public void UpdateIcon(bool value)
    {
        if (Effect != null)
        {
            Effect.SetActive(value);
        }
    }
}
