/*
 * Handles normal-point updates. It uses the base class update sequence unchanged and hides its
 * object once awake.
 */
using UnityEngine;

using Engine.Utility;

/// <summary>
/// 一般據點更新訊息
/// </summary>
public class WarNormalUpdateMsg : WarUpdateMsg
{
	#region "球魂陣列"
	[HeavyDutyInspector.Comment("球魂", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] Souls;
	#endregion
	protected override SID Sid{
		get{
			return SID.WarNormalUpdateMsg;
		}
	}

	public override void AwakeStage(){
		base.AwakeStage();
		gameObject.SetActive( false );
	}
}
