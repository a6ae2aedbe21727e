/*
 * Shows RewardEffect while MainControl's ActivityReward value is true. The listener is added on
 * enable only when connected and when CheckCondition returns true; subclasses override
 * CheckCondition.
 */
using UnityEngine;
using HeavyDutyInspector;

public class MainActiviryBuildingInfo : MonoBehaviour
{

    [Comment("特效元件", CommentType.Info)]
    public GameObject RewardEffect;

    private void OnEnable()
    {
        if(!Engine.Net.NetManager.IsConnectToServer())
            return;

        if(CheckCondition())
        {
            MainControl.Instance.ActivityReward.AddListener(this, updateInfo);
        }
    }

    protected virtual bool CheckCondition()
    {
        return true;
    }

    private void OnDisable()
    {
        if(!Engine.Net.NetManager.IsConnectToServer())
            return;

        // Removal runs whenever connected, even if CheckCondition kept the listener from being
        // added.
        MainControl.Instance.ActivityReward.RemoveListener(this, updateInfo);
    }

    private void updateInfo(bool bReward)
    {
        RewardEffect.gameObject.SetActive(bReward);
    }
}
