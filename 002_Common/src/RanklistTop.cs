/*
 * Top bar for the ranklist. When awakened, it moves the seal display, if present, to a fixed
 * position. Back shows the main menu and then hides the ranklist, home only shows the menu, and
 * teach reopens the ranklist guide.
 */
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 排行榜Top
/// </summary>
public class RanklistTop : TopBar
{
	public override void AwakeStage()
	{
		base.AwakeStage();
		if (GetTopBarObj(TopBarObj.TopBarSealObj) != null)
			GetTopBarObj(TopBarObj.TopBarSealObj).transform.localPosition = new Vector3(46f, 366, 0);
	}

	/// <summary>
	/// 回上一層
	/// </summary>
	public override void OnSendTopBarBackMessage()
	{
		// Serial order: the main menu is shown before the ranklist is hidden.
		CoroutineEx.StartSerialRoutines(new System.Collections.IEnumerator[]
			{
				MainMenuController.Show(),
				StageManager.HideStage(SID.RanklistController)
            }
		);
	}

	/// <summary>
	/// 回到Home
	/// </summary>
	public override void OnSendTopBarHomeMessage()
	{
		CoroutineEx.StartCoroutine(MainMenuController.Show());
	}

	//** 點擊學習訊息時發至StageTop */
	public override void OnSendTopBarTeachMessage()
	{
        GuideController.goTeachUI(Guide.TutorialStep.RANKLIST_EXPLAIN, SID.RanklistController);
	}
}
