/*
 * While enabled, shows the reward effect when the first entry of the mail info reads true, and
 * stops listening when disabled.
 */
using HeavyDutyInspector;
using UnityEngine;
using Engine.Utility;

public class MailBuildingInfo : MonoBehaviour {
	/// <summary>
	/// 特效元件
	/// </summary>
	[Comment("特效元件", CommentType.Info)]
	public GameObject RewardEffect;


	
    private void OnEnable()
    {
        AllBuildStatus.MailInfo.AddListener(this, updateInfo);
    }

    private void OnDisable()
    {
        AllBuildStatus.MailInfo.RemoveListener(this, updateInfo);
    }

    private void updateInfo(Json obj)
    {
        // obj[0] is the unclaimed count that MailPageReward.RefreshUI writes, read here as a bool.
        RewardEffect.gameObject.SetActive(obj[0].BoolValue);
    }
}
