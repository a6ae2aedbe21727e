/*
 * Shows the icon of the first level-complete reward with a bounce animation. It then waits frame
 * by frame until OnCancel is called, and removes its own stage.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Engine;
using Engine.Net;
using Engine.Utility;
using Engine.Resource;

using Common.Settings;
using static Common.Data.Datas;

//清除爭戰區獎勵訊息
public class WarClearLevelRewardMsg : BaseStage
{

	[HeavyDutyInspector.Comment("獎勵內容", HeavyDutyInspector.CommentType.Info)]
	public GameObject Content;

	[HeavyDutyInspector.Comment("獎勵位置", HeavyDutyInspector.CommentType.Info)]
	public GameObject Item;

	bool _cancel;

	public override void AwakeStage()
	{
	}

	public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
		IResourceItem[] completeReward = (IResourceItem[])param[0];
		// param[0] must be a non-empty IResourceItem array, and only its first item is shown.
		completeReward[0].AddResourceIconObj(Item);

		Content.SetActive(true);
        Content.animation.Play("Bounce");

		do
		{
			yield return new WaitForEndOfFrame();
		} while (!_cancel);

		CoroutineEx.StartCoroutine(Engine.Stage.StageManager.RemoveStage(SID.WarClearLevelRewardMsg));
	}

	public override void EndStage()
	{
	}

	/// <summary>
	/// Hiding does nothing; the stage ends through the removal started in ShowStage.
	/// </summary>
	public override IEnumerator HideStage()
	{
		yield break;
	}

	public void OnCancel()
	{
		_cancel = true;
	}
}
