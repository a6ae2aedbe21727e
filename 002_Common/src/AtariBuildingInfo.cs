/*
 * Shows or hides the Effect object to follow AllBuildStatus.AtariCanFight while enabled, and drops
 * every listener this object added to that observer when disabled.
 */
using HeavyDutyInspector;
using UnityEngine;

public class AtariBuildingInfo : MonoBehaviour {
	/// <summary>
	/// 特效元件
	/// </summary>
	[Comment("特效元件", CommentType.Info)]
	public GameObject Effect;
	
    private void OnEnable()
    {
        AllBuildStatus.AtariCanFight.AddListener(this, (bool canFight) =>
        {
            Effect.SetActive(canFight);
        });
    }

    private void OnDisable()
    {
        AllBuildStatus.AtariCanFight.RemoveAllListeners(this);
    }
}
