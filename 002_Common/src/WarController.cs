/*
 * Runs the war feature's top stage. It binds the level menu and map sub-stages, and on each show
 * it either opens the level menu, reopens the level and sub-level the player left, or replays a
 * pending battle result. Progress lives in Datas.WarData through CurrentLevel and CurrentSubLevel,
 * where -1 means nothing is selected, so the stage resumes where the player was. OnEnterLevelMenu
 * and OnEnterLevel swap the WarLevelMenu and WarMap stages and set BackTo. Fight stores the server
 * result and starts the battle. On the next show, ShowBattleResult plays the reward and update
 * messages and then clears that result.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common.Data;
using Engine.Stage;
using Engine.Datas;
using Engine.Net;
using Engine.Audio;
using Engine.Message;
using Common.Settings;
using Common.Players;
using Guide;

public class WarController : BaseStage {
	[Comment("制霸天下關卡選單", CommentType.Info)]
	public BaseStage WarLevelMenu;
	[Comment("制霸天下地圖", CommentType.Info)]
	public BaseStage WarMap;

	/// <summary>
	/// Setting a level always resets CurrentSubLevel to -1, so a sub-level index never carries over
	/// into another region.
	/// </summary>
	public int CurrentLevel {
		get { return Datas.WarData.RecordLevelId; }
		set { Datas.WarData.RecordLevelId = value; CurrentSubLevel = -1; }
	}

	public int CurrentSubLevel {
		get { return Datas.WarData.RecordSubLevelIndex; }
		set { Datas.WarData.RecordSubLevelIndex = value; }
	}

	/// <summary>
	/// OnEnterLevel sets BackTo to OnEnterLevelMenu, and OnEnterLevelMenu sets it back to null.
	/// </summary>
	public delegate IEnumerator Back();
	public Back BackTo { get; set; }
	
	public override void AwakeStage() {
		base.AwakeStage();
		// These bindings let StageManager show and hide the two sub-stages by SID in the enter
		// methods below.
		StageManager.BindStage(SID.WarLevelMenu, WarLevelMenu);
		StageManager.BindStage(SID.WarMap, WarMap);

		// The stage starts inactive and shifted down by 800 units; ShowStage moves it back to the
		// origin only after the chosen sub-stage has finished opening.
		transform.localPosition =new Vector3(0,-800,0);
		gameObject.SetActive(false);
	}

	public override IEnumerator ShowStage(SID fromSid, object[] param) {
		// The map tutorial starts only while its step is not yet recorded for the user.
		if (!Datas.UserData.hasTutorialStep(TutorialStep.MAP_EXPLAIN))
		{
			GuideController.goTeachUI(TutorialStep.MAP_EXPLAIN, SID.WarController);
		}
		gameObject.SetActive(true);

		// Coming back from the reduced battle result panel replays the result with bonus and
		// without map restore. Otherwise a recorded CurrentLevel reopens that region, and with no
		// recorded region the level menu opens.
		if (fromSid.Equals(SID.BattleReduceResultPanel)) {
			// Started on this gameObject and not awaited, so the stage finishes showing while the
			// result messages play.
			CoroutineEx.StartCoroutine(gameObject, ShowBattleResult(true, false));
		}else if (CurrentLevel != -1) {
			yield return CoroutineEx.StartCoroutine(OnEnterLevel());
			if(CurrentSubLevel != -1) {
				yield return CoroutineEx.StartCoroutine(OnEnterSubLevelInfoPanel());
			}
			// If a result is still stored, the map was just reopened after a battle. Coming from
			// BattleGameController passes true for isShowBonus, and other sources pass false; both
			// set isRestore.
			if(Datas.WarData.ResultData != null) {
				if (fromSid.Equals(SID.BattleGameController)) {
					CoroutineEx.StartCoroutine(gameObject, ShowBattleResult(true, true));
				}else {
					CoroutineEx.StartCoroutine(gameObject, ShowBattleResult(false, true));
				}
			}
		}
		else {
			yield return CoroutineEx.StartCoroutine(OnEnterLevelMenu());
		}
		
		transform.localPosition = Vector3.zero;

		MainControl.LogScreen(SID.WarController.ToString());
	}

	public override void EndStage() {
		base.EndStage();
	}

	/// <summary>
	/// Nothing here is awaited: the panel removal and the three message hides are only started,
	/// after StopCoroutine is called for this gameObject, the owner used for the result sequence.
	/// </summary>
	public override IEnumerator HideStage() {
		gameObject.SetActive(false);
		CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarSubLevelInfoPanel));
		CoroutineEx.StopCoroutine(gameObject);
		CoroutineEx.StartCoroutine(StageManager.HideStage(SID.WarCaptureConfirmMsg));
		CoroutineEx.StartCoroutine(StageManager.HideStage(SID.WarNormalSurrenderMsg));
		CoroutineEx.StartCoroutine(StageManager.HideStage(SID.WarCaptureSurrenderMsg));
		yield break;
	}

	/// <summary>
	/// Clears all cached war data before fetching, so the menu always lists freshly loaded region
	/// states.
	/// </summary>
	public IEnumerator ReLoadLevelData() {
		Datas.WarData.ClearWarData();
		yield return CoroutineEx.StartCoroutine(MainControl.Instance.GetWarData());
	}

	/// <summary>
	/// Loads the region list only when none is cached. It then loads the detail of CurrentLevel
	/// only when that region exists without sub-level data. When a fetch fails, the coroutine just
	/// ends, so callers must check the data again, as OnEnterLevel does.
	/// </summary>
	public IEnumerator CheckSubLevelData() {
		if (!Datas.WarData.IsContainWarData()) {
			// 取得所有州郡資訊
			yield return CoroutineEx.StartCoroutine(MainControl.Instance.GetWarData());
		}
		// Checked again because the fetch above can fail and leave the data empty.
		if (!Datas.WarData.IsContainWarData()) {
			yield break;
		}
		// The stage details are requested only when CurrentLevel names a region in the loaded war data.
		WarLevelStruct LevelData = Datas.WarData.GetLevelData(CurrentLevel);
		if (LevelData != null && !LevelData.IsContainSubLevelData()) {
			// 取得單一州郡詳細進度資料
			yield return CoroutineEx.StartCoroutine(GetLevelDetailInfo(CurrentLevel));
		}
	}

	/// <summary>
	/// Preloads the map bundle from the current region's MapUrl, MapVer and MapName; the region
	/// must already be loaded.
	/// </summary>
	public IEnumerator LoadMapImage() {
		WarLevelStruct LevelData = Datas.WarData.GetLevelData(CurrentLevel);
		yield return CoroutineEx.StartCoroutine(DatasManager.PreloadAssetBundleAndCacheData(LevelData.MapUrl, LevelData.MapVer, new[] { LevelData.MapName }, StorageType.WeakSave));
	}

	public IEnumerator OnEnterLevelMenu() {
		BackTo = null;
		yield return CoroutineEx.StartCoroutine(ReLoadLevelData());
		// Set after the reload; through the setter this also resets CurrentSubLevel, so the next
		// ShowStage opens the menu.
		CurrentLevel = -1;
		CoroutineEx.StartParallelRoutines(StageManager.HideStage(SID.WarMap), StageManager.ShowStage(SID.WarLevelMenu, null));
	}

	/// <summary>
	/// The mask is shown, the data is ensured, and the map opens only if the region now has
	/// sub-level data. Otherwise CurrentLevel falls back to -1. The mask is hidden on both paths.
	/// </summary>
	public IEnumerator OnEnterLevel() {
		NetLoadMaskObj.Instance.ShowBallMask();
		yield return CoroutineEx.StartCoroutine(CheckSubLevelData());
		if (Datas.WarData.IsContainWarData() && Datas.WarData.GetLevelData(CurrentLevel) != null && Datas.WarData.GetLevelData(CurrentLevel).IsContainSubLevelData()) {
			BackTo = OnEnterLevelMenu;
			yield return CoroutineEx.StartCoroutine(LoadMapImage());
			CoroutineEx.StartParallelRoutines(StageManager.HideStage(SID.WarLevelMenu), StageManager.ShowStage(SID.WarMap, null));
		}else {
			CurrentLevel = -1;
		}
		NetLoadMaskObj.Instance.HideMask();
	}

	public IEnumerator OnEnterSubLevelInfoPanel() {
		yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarSubLevelInfoPanel, null));
	}

	public IEnumerator OnCloseSubLevelInfoPanel() {
			// Reset before removal so a later ShowStage does not reopen the panel.
			CurrentSubLevel = -1;
			yield return CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarSubLevelInfoPanel));
	}

	public IEnumerator OnEnterSubLevelTeamInfo() {
		yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarTeamPanel, null));
	}

	public IEnumerator OnCloseSubLevelTeamInfo() {
		yield return CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.WarTeamPanel));
	}

	public IEnumerator OnEnterSubLevel() {
		// Not awaited, so this coroutine ends at once while the fight request continues.
		CoroutineEx.StartCoroutine(Fight(CurrentLevel, CurrentSubLevel));
		yield break;
	}

	/// <summary>
	/// Closes the sub-level panel when the battle changed its state. On a win it restores the map
	/// buildings if isRestore is set, then plays the capture, card reward, clear reward, mission
	/// reward, update and hidden-part messages in that order, awaiting most of them. The result is
	/// cleared at the end, whether the battle was won or lost.
	/// </summary>
	private IEnumerator ShowBattleResult(bool isShowBonus, bool isRestore) {
		WarResultStruct result = Datas.WarData.ResultData;
		// Example: sub-level index 3, ClearSubLevelNum 3 and AttackCount 1 give true; AttackCount
		// 2 gives false.
		bool IsFirst = result.SubLevelIndex == result.LevelStruct.ClearSubLevelNum && result.AttackCount <= 1;
		

		// A MaxAttackCount of 0 means no limit, so only a positive limit that has been reached
		// closes the panel.
		if(result.IsGetSoul || (result.MaxAttackCount > 0 && result.AttackCount >= result.MaxAttackCount) || result.IsOpenSpPart || IsFirst) {
			CoroutineEx.StartCoroutine(OnCloseSubLevelInfoPanel());
		}

		if (result.IsWin) {
			WarLevelStruct LevelData = Datas.WarData.GetLevelData(CurrentLevel);
			// Shows the soul count saved before the fight (Fight copies SoulNum into PreSoul), so
			// showSoulPercentTip can later show the change.
			showSoulNumTxt(LevelData.PreSoul);
			if (isRestore) {
				DebugEx.Log("要恢復原本地圖的狀態");
				Datas.WarData.WarEvent.DispatchCallback(UpdateWarDataType.RESTORE_BUILDING, result.UpdateData);
				Datas.WarData.WarEvent.DispatchCallback(UpdateWarDataType.CLOSE_BUILDING, result.UpdateData);
				Datas.WarData.WarEvent.DispatchCallback(UpdateWarDataType.RESTORE_SP_PART_BUILDING, result.UpdateData);
			}

			if (result.IsCapture) {
				DebugEx.Log("顯示可招降武將");
				yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarNormalSurrenderMsg, result.Capture, result.CaptureCost));
			}

			if(result.CardsReward.Length > 0) {
				DebugEx.Log("顯示結算獎勵 (Card)");
				yield return CoroutineEx.StartCoroutine(DrawRewardPanel.Show(result.CardsReward));
			}

			if(result.IsCompleteReward) {
				DebugEx.Log("顯示通關資訊");
				yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarClearLevelRewardMsg, result.Complete));
			}

            // For a hidden part opened in a region whose Time is not 0, a mask covers the screen
            // until the hidden-part message has closed.
            bool IsSP = result.IsOpenSpPart && LevelData.Time != 0;
            if (IsSP) {
                NetLoadMaskObj.Instance.ShowAlphaMask();
            }

			if(result.MsnReward.Length > 0) {
				DebugEx.Log("顯示結算獎勵 (MSN)");
				CoroutineEx.StartCoroutine(JumpTipsPanel.Show(result.MsnReward));
			}
			
			if(result.UpdateData.IsActivities) {
				DebugEx.Log("顯示活動關卡次數");
				// bSkip is false only when original plus added attack count equals 1: 0 + 1 gives
				// false, 1 + 1 gives true. The activities message is shown only when Time is not
				// 0.
				bool bSkip = (result.UpdateData.OriginalAttackCount + result.UpdateData.AddAttackCount != 1);
                if ( LevelData.Time != 0) {
					yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarActivitiesUpdateMsg, result.UpdateData, bSkip));
                }
				
			}else {
				DebugEx.Log("顯示普通關卡");
				yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarNormalUpdateMsg, result.UpdateData));

				// 顯示攻擊增加球魂機率
				showSoulPercentTip();
			}
			
			
			if(result.IsOpenSpPart && LevelData.Time != 0) {
				DebugEx.Log("顯示隱藏關卡資訊");
				yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarSpPartUpdateMsg, result.UpdateData));
				AudioManagerEx.Play(AudioID.MapSpPoint);
			}

            if (IsSP) {
                NetLoadMaskObj.Instance.HideMask();
            }

			// 新手引導
			if (result.LevelId == 1 && result.SubLevelIndex == 15) {
				GuideMission.checkGuideMisstion(TutorialStep.MISSION_MAP, true);
			}
		}
		Datas.WarData.ClearResultData();
	}

	/// <summary>
	/// Each multiplier is (100 + k * souls) / 100, with k read from Const[205]. For example, k = 2,
	/// PreSoul 3 and SoulNum 4 give 1.06 and 1.08, so a tip of 0.02 appears; equal values show no
	/// tip.
	/// </summary>
	private void showSoulPercentTip() {
		WarLevelStruct LevelData = Datas.WarData.GetLevelData(CurrentLevel);
		float value = SBSettings.Const[205].Value.FloatValue;
		float nowPercent = (100 + value * LevelData.PreSoul) / 100;
		float nextPercent = (100 + value * LevelData.SoulNum) / 100;
		if(nowPercent != nextPercent) {
			string tipStr = SBSettings.String[51002].Msg.ExCombineString(string.Format("{0:0.##}", nextPercent-nowPercent));
			TipManager.ShowNewTip(Tip.TipID.TopTipAdd, tipStr, new Vector3(300f, 350f, 0f));
		}
		
		showSoulNumTxt(LevelData.SoulNum);
		
	}

	/// <summary>
	/// Same formula, written with at most two decimals into the WarMap label; k = 2 and value 5
	/// give "1.1".
	/// </summary>
	private void showSoulNumTxt(int value) {
		// 顯示攻擊增加球魂機率
		Text captainProbability = WarMap.GetComponent<WarMap>().normalInfo.CaptainProbability;
		string soulPercent = string.Format("{0:0.##}", (100 + SBSettings.Const[205].Value.FloatValue * value) / 100);
		captainProbability.text = string.Format(SBSettings.String[16085].Msg, soulPercent);
	}

	/// <summary>
	/// Reports a message and returns false when no data is loaded for the current region and
	/// sub-level index.
	/// </summary>
	public bool CheckCanFight() {
		WarSubLevelStruct SubLevelData = Datas.WarData.GetSubLevelData(CurrentLevel, CurrentSubLevel);
		if (SubLevelData == null) {
			MessageManager.AddMessage(MID.MessageYes, SBSettings.String[19001]);
			return false;
		}
		return true;
	}

	/// <summary>
	/// A null result is only logged. Status 0 stores the sub-level info for level, and any other
	/// status shows a net error whose text is set only for codes 11 and 12.
	/// </summary>
	public IEnumerator GetLevelDetailInfo(int level) {
		DebugEx.Log("SendRID191 : 取得單一州郡詳細進度資料");
		RID191Request req = new RID191Request(level);
		yield return NetManager.Send(req);
		if (req.Result == null) {
			DebugEx.LogError("rid191 is NULL"); yield break;
		}
		DebugEx.Log("收到rid191回傳資料: status:", req.Status, "data:", req.Result.ToString());
		if (req.Status == 0) {
			Datas.WarData.SetSubLevelInfo(level, req.Result);
		}else {
			string error = string.Empty;
			switch (req.Status) {
				case 11: error = "活動戰役已結束"; break;
				case 12: error = "欲查詢州郡尚未攻略"; break;
			}
			MainControl.ShowNetErrorMsg(error);
		}
	}

	public IEnumerator Fight(int levelId, int subLevelIndex) {
		DebugEx.Log("SendRID192 : 攻打關卡");
		RID192Request req = new RID192Request(levelId,subLevelIndex);
		yield return NetManager.Send(req);
		if (req.Result == null) {
			DebugEx.LogError("rid192 is NULL"); yield break;
		}
		DebugEx.Log("收到rid192回傳資料: status:", req.Status, "data:", req.Result.ToString());
		if (req.Status == 0) {
			// SoulNum is copied into PreSoul before the result is stored, so the result sequence
			// can compare soul counts before and after the battle.
			WarLevelStruct LevelData = Datas.WarData.GetLevelData(CurrentLevel);
			LevelData.PreSoul = LevelData.SoulNum ;

			Datas.WarData.SetResultData(levelId, subLevelIndex, req.Result);
			BattleStage.ShowSimple(req.Result,null);
		}else {
			// Statuses 11 to 14 have their own text; any other non-zero status shows an empty
			// error.
			string error = string.Empty;
			switch (req.Status) {
			case 11: error = "關卡不合法"; break;
			case 12: error = "軍糧不足"; break;
			case 13: error = "活動戰役已結束"; break;
			case 14: error = "超過可攻打次數"; break;
			}
			MainControl.ShowNetErrorMsg(error);
		}
	}

	public IEnumerator GetCaptureInfo() {
		DebugEx.Log("SendRID197 : 取得收押資料");
		RID197Request req = new RID197Request();
		yield return NetManager.Send(req);
		if (req.Result == null) {
			DebugEx.LogError("rid197 is NULL"); yield break;
		}
		DebugEx.Log("收到rid197回傳資料: status:", req.Status, "data:", req.Result.ToString());
		if (req.Status == 0) {
			// Opens the surrender message with the result's capture and capture_cost fields
			// without waiting for it. Status 11 shows a message, and other failures show nothing.
			CoroutineEx.StartCoroutine(StageManager.AddStage(SID.WarCaptureSurrenderMsg, req.Result["capture"], req.Result["capture_cost"]));
		}else {
			switch (req.Status) {
			case 11: MessageManager.AddMessage(MID.MessageYes, SBSettings.String[17450].Msg); break;
			}
		}
	}

	public static IEnumerator Show() {
		return MainMenuController.ShowTheme(SID.WarController, null);
	}
}
