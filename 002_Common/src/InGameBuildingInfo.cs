/*
 * Tracks the shared reward state: while enabled it listens for reward info and for the receive
 * flag, and shows the Effect object whenever a reward can be received.
 */
using HeavyDutyInspector;
using UnityEngine;
using Engine.Utility;

public class InGameBuildingInfo : MonoBehaviour
{
	[Comment("領取元件", CommentType.Info)]
	public GameObject Effect;
	
    private void OnEnable()
    {
        AllBuildStatus.RewardInfo.AddListener(this, updateInfo);
        AllBuildStatus.ReceiveReward.AddListener(this, UpdateRewardIcon);
        // Applies the current flag at once, so the icon is right before any change arrives.
        this.UpdateRewardIcon(AllBuildStatus.ReceiveReward.Value);
    }

    private void OnDisable()
    {
        AllBuildStatus.RewardInfo.RemoveListener(this, updateInfo);
        AllBuildStatus.ReceiveReward.RemoveListener(this, UpdateRewardIcon);
    }

    public void UpdateRewardIcon(bool value)
    {
        if (this.Effect != null)
        {
            this.Effect.SetActive(value);
        }
    }

    private void updateInfo(Json obj)
    {
        if (obj == null || !AllBuildStatus.RewardUpdate)
        {
            return;
        }
        // RewardUpdate acts as a one-shot gate: the first info after it is set writes obj[0] into
        // ReceiveReward, which in turn calls UpdateRewardIcon, and obj[1] into RewardTime; later
        // info is ignored until the flag is set again.
        AllBuildStatus.RewardUpdate = false;
        AllBuildStatus.ReceiveReward.Value = obj[0].BoolValue;
        AllBuildStatus.RewardTime = obj[1].IntValue;
    }
}
