/*
 * Runs the league screen stage. On show it checks whether the player has joined a league, fetching
 * the player's own data from the server if needed. IntoCorp then picks the joined view (league
 * pages plus broadcast panel) or the list view, and it adds the top bar stage. The server
 * coroutines each send one request, stop if the result is null, and update the shared CorpsData on
 * status 0. Other statuses pop a message from the definition table. Status 100 starts OutOfLeague,
 * which wipes league data and rebuilds the list view through IntoCorp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.UI;
using static Common.Data.Datas;
using Common.Settings;
using Engine.Net;
using Engine.Stage;
using Engine.Utility;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class CorpsControl : BaseStage
{
	[Comment("第一階段UI (尚未加入聯盟)", CommentType.Info, 0)]
	public CorpsListsController _listsController;

	[Comment("第二階段UI (已經加入聯盟)", CommentType.Info, 0)]
	public CorpsLeagueController _leagueController;

	[Comment("Top Bar 和廣播物件位置", CommentType.Info, 0)]
	public GameObject MenuPoint;

	[Comment("球團營收說明視窗", CommentType.Info, 0)]
	public IncomeIllustrateMsg _incomeIllustrateMsg;

	/// <summary>
	/// Passed to the member page's CheckIsCD and to SetCDTime to gate member list refetches.
	/// </summary>
	public static int MENU_BTN_CD = 10;

	/// <summary>
	/// ShowCDMSG in CorpsLeagueController multiplies this by 60, treating it as minutes.
	/// </summary>
	public static int UPDATE_CD = 1;

	/// <summary>
	/// Created once under MenuPoint while the player is in a league; destroyed on leaving the
	/// joined view or going home.
	/// </summary>
	private GameObject _broadcastController;

	/// <summary>
	/// Set to null in GoBackHome; Back falls through to BackHome whenever it is null.
	/// </summary>
	private Action _backTo;

	public override void AwakeStage()
	{
		base.AwakeStage();
		// The stage starts hidden and is activated at the end of IntoCorp.
		base.gameObject.SetActive(value: false);
	}

	public static IEnumerator Show()
	{
		return MainMenuController.ShowTheme(SID.CorpsController);
	}

	public override IEnumerator ShowStage(SID fromSid, object[] param)
	{
		MainControl.LogScreen(SID.CorpsController.ToString());
		// Waited on, so the stage's show coroutine finishes only after the status check and any
		// IntoCorp run it waits on.
		yield return CoroutineEx.StartCoroutine(CheckCorpStatus());
	}

	public IEnumerator IntoCorp()
	{
		// The joined branch refetches data before showing pages, whereas the list branch resets
		// paging to the first page.
		if (CorpsData.DoesJoin)
		{
			yield return CoroutineEx.StartCoroutine(ShowLeagueInfoPage());
			_listsController.Hide();
			// The null check keeps repeated IntoCorp calls from stacking several broadcast panels.
			if (_broadcastController == null)
			{
				_broadcastController = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/Stage/BroadCastPanel"));
				_broadcastController.transform.SetParent(MenuPoint.transform, worldPositionStays: false);
			}
			// Resets the left tabs so the information tab is selected, matching the info page
			// ShowLeagueInfoPage opens.
			_leagueController._leftPanel.InforMationBtn.GetComponent<TabButton>().IsOn = true;
			_leagueController._leftPanel.ManagerBtn.GetComponent<TabButton>().IsOn = false;
		}
		else
		{
			CorpsData.PageListData.CurrentPage = 1;
			yield return CoroutineEx.StartCoroutine(_listsController.Show());
			_leagueController.Hide();
			// Destroying a null reference is harmless, so this runs even when no panel was ever
			// created.
			Destroy(_broadcastController);
		}
		// The top bar stage is added under MenuPoint before it is looked up by path below.
		yield return CoroutineEx.StartCoroutine(StageManager.AddStage(MenuPoint, SID.CorpsTop));
		base.gameObject.SetActive(value: true);
		// The lookup path must match the scene hierarchy; the teach icon follows the current page
		// while joined and is always hidden in list view.
		CorpsTop component = GameObject.Find("Canvas/CorpsController/ManuPoint").GetComponentInChildren<CorpsTop>();
		if (CorpsData.DoesJoin)
		{
			component.OnShowTeachIcon(_leagueController._CurrentPagePanel.ShowTeachIcon);
		}
		else
		{
			component.OnShowTeachIcon(shoeMode: false);
		}
	}

	private IEnumerator CheckCorpStatus()
	{
		if (CorpsData.DoesJoin)
		{
			// Already joined: go straight to the joined view.
			yield return CoroutineEx.StartCoroutine(IntoCorp());
			yield break;
		}
		yield return CoroutineEx.StartCoroutine(GetOwnCorpsDataFromServer());
		if (CorpsData.DoesJoin)
		{
			// Started without waiting, so ShowStage can finish before the joined view is built. If
			// the fetch leaves the player unjoined, this method starts no IntoCorp itself.
			CoroutineEx.StartCoroutine(IntoCorp());
		}
	}

	public IEnumerator ShowLeagueInfoPage()
	{
		// The loading mask stays up across both the own-data fetch and any member list fetch.
		NetLoadMaskObj.Instance.ShowBallMask();
		yield return CoroutineEx.StartCoroutine(GetOwnCorpsDataFromServer());
		// Member data is refetched only when the cooldown check allows it, and the cooldown is
		// restarted only after that fetch returns.
		if (_leagueController._CorpsMemberPage.CheckIsCD(MENU_BTN_CD))
		{
			yield return CoroutineEx.StartCoroutine(GetMemberListFromServers(CorpsData.OwnDatas.OwnLeagueStruct.LID));
			CorpsData.OwnDatas.SetCDTime(MENU_BTN_CD);
		}
		_leagueController.Show(Corps_League_Page_Type.Type_Info);
		NetLoadMaskObj.Instance.HideMask();
	}

	public override IEnumerator HideStage()
	{
		base.gameObject.SetActive(value: false);
		yield break;
	}

	public void Back()
	{
		if (_backTo != null)
		{
			_backTo();
		}
		else
		{
			BackHome();
		}
	}

	public void BackHome()
	{
		CoroutineEx.StartCoroutine(GoBackHome());
	}

	private IEnumerator GoBackHome()
	{
		_backTo = null;
		yield return CoroutineEx.StartCoroutine(MainMenuController.Show());
		Destroy(_broadcastController);
		StageManager.DestoryStage(SID.CorpsController);
		StageManager.DestoryStage(SID.CorpsTop);
	}

	public void ShowIncomeMsg()
	{
		_incomeIllustrateMsg.Show();
	}

	public IEnumerator GetOwnCorpsDataFromServer()
	{
		RID401Request requestEntity = new RID401Request();
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid401 is NULL");
			yield break;
		}
		// A null result ends the coroutine before Status is read, so no message or state change
		// happens.
		DebugEx.Log("rid401:", requestEntity.Result);
		switch (requestEntity.Status)
		{
		case 11:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70020].StrName);
			break;
		case 0:
			CorpsData.SetDoesJoin(bType: true);
			CorpsData.OwnDatas.SetData(requestEntity.Result);
			// Stores the own league in the league map under its LID, so code that looks leagues up
			// by LID finds the fresh data.
			CorpsData.AllLeagueMap[CorpsData.OwnDatas.OwnLeagueStruct.LID] = CorpsData.OwnDatas.OwnLeagueStruct;
			break;
		case 100:
			// Started without waiting; this coroutine returns while the view is rebuilt.
			CoroutineEx.StartCoroutine(OutOfLeague());
			break;
		}
	}

	public IEnumerator GetJournalPageFromServers()
	{
		RID409Request requestEntity = new RID409Request();
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid409 is NULL");
			yield break;
		}
		DebugEx.Log("rid409:", requestEntity.Result);
		// Separate ifs rather than else-if, but the status values differ, so at most one branch
		// runs.
		if (requestEntity.Status == 0)
		{
			CorpsData.JournalDatas.SetData(requestEntity.Result);
		}
		if (requestEntity.Status == 11)
		{
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70020].StrName);
		}
		if (requestEntity.Status == 100)
		{
			CoroutineEx.StartCoroutine(OutOfLeague());
		}
	}

	public IEnumerator GetMemberListFromServers(int LID)
	{
		RID403Request requestEntity = new RID403Request(LID);
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid403 is NULL");
			yield break;
		}
		DebugEx.Log("rid403:", requestEntity.Result);
		if (requestEntity.Status == 0)
		{
			// Once joined, the data always goes to the player's own league, whatever LID was
			// passed; otherwise the league map must already hold an entry for LID.
			if (CorpsData.DoesJoin)
			{
				// Waits for SetMemberData, so the caller's next step sees the member list loaded.
				yield return CoroutineEx.StartCoroutine(CorpsData.OwnDatas.OwnLeagueStruct.SetMemberData(requestEntity.Result["list"], requestEntity.Result["lv"].IntValue));
			}
			else
			{
				yield return CoroutineEx.StartCoroutine(CorpsData.AllLeagueMap[LID].SetMemberData(requestEntity.Result["list"], requestEntity.Result["lv"].IntValue));
			}
		}
		else
		{
			if (requestEntity.Status == 11)
			{
				CommonMessage.createOkUI(SBSettings.CorpsDefinition[70009].StrName);
			}
			if (requestEntity.Status == 100)
			{
				CoroutineEx.StartCoroutine(OutOfLeague());
			}
		}
	}

	public IEnumerator GetProgressMemberListFromServer(int LID, int New = 1)
	{
		// Uses the same request type as the member list, with the extra New flag (default 1)
		// selecting the pending member list.
		RID403Request requestEntity = new RID403Request(LID, New);
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid403 is 請求待審合成員列表 NULL");
			yield break;
		}
		DebugEx.Log("rid403 請求待審合成員列表 :", requestEntity.Result);
		if (requestEntity.Status == 0)
		{
			// Success returns right away; the status checks below run only on failure.
			yield return CoroutineEx.StartCoroutine(CorpsData.OwnDatas.OwnLeagueStruct.SetProgressMemberData(requestEntity.Result["list"]));
			yield break;
		}
		if (requestEntity.Status == 11)
		{
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70009].StrName);
		}
		if (requestEntity.Status == 12)
		{
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70020].StrName);
		}
		if (requestEntity.Status == 13)
		{
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70012].StrName);
		}
		if (requestEntity.Status == 100)
		{
			CoroutineEx.StartCoroutine(OutOfLeague());
		}
	}

	public IEnumerator CreateLeague(string LName)
	{
		RID405Request requestEntity = new RID405Request(LName);
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid405 is NULL");
			yield break;
		}
		DebugEx.Log("rid405 :", requestEntity.Result);
		switch (requestEntity.Status)
		{
		case 0:
			// The data is set before the joined flag and before IntoCorp starts, so the joined
			// view reads the new league.
			CorpsData.OwnDatas.SetData(requestEntity.Result);
			CorpsData.SetDoesJoin(bType: true);
			CoroutineEx.StartCoroutine(IntoCorp());
			_listsController._createCorpsMsg.Hide();
			break;
		case 16:
		{
			DebugEx.Log((object)"rid 405 禁止申請或創立軍團。");
			// t is a duration in seconds, split into whole hours and the leftover minutes; for
			// example, t = 5430 gives 1 hour and 30 minutes, and remaining seconds are dropped.
			int num = requestEntity.Result["t"].IntValue;
			int num2 = num / 60 % 60;
			int num3 = num / 3600;
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70004].StrName.ToString().ExCombineString(num3, num2));
			break;
		}
		case 11:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70007].StrName);
			break;
		case 12:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70008].StrName);
			break;
		case 14:
			// The message includes the cost read from the level 1 entry of the level table.
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70010].StrName.ExCombineString(SBSettings.CorpsLevel[1].UpGraadeCost));
			break;
		case 15:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70011].StrName);
			break;
		}
	}

	public IEnumerator GetLeagueMessage(int LID, Crops_Input_Type type)
	{
		RID406Request requestEntity = new RID406Request(LID);
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid406 is NULL");
			yield break;
		}
		DebugEx.Log("rid406:", requestEntity.Result);
		if (requestEntity.Status == 0)
		{
			// The league map entry for LID must exist. The own league is also updated when it has
			// the same LID, so both places show the new message.
			CorpsData.AllLeagueMap[LID].SetLeagueMessage((string)requestEntity.Result["p"], type);
			if (CorpsData.OwnDatas.OwnLeagueStruct.LID == LID)
			{
				CorpsData.OwnDatas.OwnLeagueStruct.SetLeagueMessage((string)requestEntity.Result["p"], type);
			}
		}
		else
		{
			if (requestEntity.Status == 11)
			{
				CommonMessage.createOkUI(SBSettings.CorpsDefinition[70009].StrName);
			}
			if (requestEntity.Status == 100)
			{
				CoroutineEx.StartCoroutine(OutOfLeague());
			}
		}
	}

	public IEnumerator ModifyLeagueMessage(string message, Crops_Input_Type Type, int typeID)
	{
		RID406Request requestEntity = new RID406Request(typeID, message);
		// Unlike the other requests, there is no null check on Result here; only Status is read.
		yield return (object)NetManager.Send(requestEntity);
		DebugEx.Log("rid406:", requestEntity.Result);
		if (requestEntity.Status == 0)
		{
			// On success the locally sent message text is stored, not any text returned by the
			// server, and then the matching page is refreshed.
			switch (Type)
			{
			case Crops_Input_Type.Crops_Message_Private:
				CorpsData.OwnDatas.OwnLeagueStruct.SetLeagueMessage(message, Type);
				_leagueController._CorpsLeaguePage.FinishModifyMessage();
				break;
			case Crops_Input_Type.Crops_Message_Public:
				CorpsData.OwnDatas.OwnLeagueStruct.SetLeagueMessage(message, Type);
				_leagueController._CorpsManagePage.FinishModifyMessage();
				break;
			case Crops_Input_Type.Member_Message:
				// The member message is written both to the player's entry in the league member
				// map and to the player's own member struct, keeping the two views in step.
				CorpsData.OwnDatas.OwnLeagueStruct.LeagueMap[CorpsData.OwnDatas.OwnMemberStruct.AID].SetMemberMessage(message);
				CorpsData.OwnDatas.OwnMemberStruct.SetMemberMessage(message);
				_leagueController._CorpsMemberPage.UpdateMemberItem();
				break;
			}
		}
		else
		{
			if (requestEntity.Status == 11)
			{
				CommonMessage.createOkUI(SBSettings.CorpsDefinition[70009].StrName);
			}
			if (requestEntity.Status == 12)
			{
				CommonMessage.createOkUI(SBSettings.CorpsDefinition[70020].StrName);
			}
			if (requestEntity.Status == 13)
			{
				CommonMessage.createOkUI(SBSettings.CorpsDefinition[70012].StrName);
			}
			if (requestEntity.Status == 100)
			{
				CoroutineEx.StartCoroutine(OutOfLeague());
			}
		}
	}

	public IEnumerator UPLeague()
	{
		RID408Request requestEntity = new RID408Request();
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid408 is NULL");
			yield break;
		}
		DebugEx.Log("rid408:", requestEntity.Result);
		switch (requestEntity.Status)
		{
		case 0:
			// Resetting the cooldown timestamp to DateTime's default clears the stored time.
			CorpsData.JournalDatas.MainMenuCDTime = default(DateTime);
			// The new balance is computed locally: money 5000 and cost 3000 leave 2000.
			// UpgradeCost is read here, before the level changes on the next line.
			CorpsData.OwnDatas.OwnLeagueStruct.SetCostLeagueMoney(CorpsData.OwnDatas.OwnLeagueStruct.LeagueMoney - CorpsData.OwnDatas.OwnLeagueStruct.UpgradeCost);
			CorpsData.OwnDatas.OwnLeagueStruct.UpgradeLv(CorpsData.OwnDatas.OwnLeagueStruct.LV + 1);
			break;
		case 11:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70014].StrName.ExCombineString(CorpsData.OwnDatas.OwnLeagueStruct.UpgradeCost.ExFormatNumberWithComma()));
			break;
		case 13:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70012].StrName);
			break;
		case 14:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70001].StrName);
			break;
		case 100:
			CoroutineEx.StartCoroutine(OutOfLeague());
			break;
		}
	}

	public IEnumerator LeaveLeague()
	{
		RID411Request requestEntity = new RID411Request();
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid411 is NULL");
			yield break;
		}
		DebugEx.Log("rid411:", requestEntity.Result);
		switch (requestEntity.Status)
		{
		case 0:
			// On success the shared join data is cleared before IntoCorp runs, so IntoCorp takes
			// its not-joined branch and shows the list view.
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70018].StrName);
			CorpsData.SetDoesJoin(bType: false);
			CorpsData.OwnDatas.Clear();
			CoroutineEx.StartCoroutine(IntoCorp());
			break;
		case 11:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70020].StrName);
			break;
		case 12:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70017].StrName);
			break;
		case 100:
			CoroutineEx.StartCoroutine(OutOfLeague());
			break;
		}
	}

	public IEnumerator DismissLeague()
	{
		RID429Request requestEntity = new RID429Request();
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid429 is NULL");
			yield break;
		}
		DebugEx.Log("rid429:", requestEntity.Result);
		switch (requestEntity.Status)
		{
		case 0:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70041].StrName);
			CorpsData.SetDoesJoin(bType: false);
			// Same reset sequence as leaving: the flag and the own data are cleared, then the list
			// view is shown.
			CorpsData.OwnDatas.Clear();
			CoroutineEx.StartCoroutine(IntoCorp());
			break;
		case 11:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70012].StrName);
			break;
		case 12:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70039].StrName);
			break;
		case 100:
			CoroutineEx.StartCoroutine(OutOfLeague());
			break;
		}
	}

	public IEnumerator ForceLeagueLeaderLeave()
	{
		RID430Request requestEntity = new RID430Request();
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid430 is NULL");
			yield break;
		}
		DebugEx.Log("rid430:", requestEntity.Result);
		switch (requestEntity.Status)
		{
		case 0:
		{
			Dictionary<string, MemberStruct> leagueMap = CorpsData.OwnDatas.OwnLeagueStruct.LeagueMap;
			// "n" is the new leader's key in the member map. The name is read before
			// SetReplaceLeaderPosition swaps the positions of "o" and "n".
			MemberStruct memberStruct = leagueMap[requestEntity.Result["n"].StringValue];
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70055].StrName.ExCombineString(memberStruct.Name));
			// Both cooldown timestamps are reset to DateTime's default after the leader change.
			CorpsData.JournalDatas.MainMenuCDTime = default(DateTime);
			CorpsData.OwnDatas.MainMenuCDTime = default(DateTime);
			CorpsData.OwnDatas.OwnLeagueStruct.SetReplaceLeaderPosition(requestEntity.Result["o"].StringValue, requestEntity.Result["n"].StringValue);
			_leagueController._CorpsLeaguePage.UpdateLeaderInfo();
			break;
		}
		case 13:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70046].StrName.ExCombineString(SBSettings.CorpsDefinition[24].Value));
			break;
		case 11:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70020].StrName);
			break;
		case 12:
			CommonMessage.createOkUI(SBSettings.CorpsDefinition[70074].StrName);
			break;
		case 100:
			CoroutineEx.StartCoroutine(OutOfLeague());
			break;
		}
	}

	public IEnumerator OutOfLeague()
	{
		// The order matters: all cached leagues and own data are wiped and the flag is cleared
		// before IntoCorp, so it rebuilds the list view from scratch.
		CorpsData.AllLeagueMap.Clear();
		CorpsData.OwnDatas.Clear();
		CorpsData.SetDoesJoin(bType: false);
		yield return CoroutineEx.StartCoroutine(IntoCorp());
	}

	public void OnHideBaseMsg()
	{
		// Forwards the popup-closed notification sent by CheckBaseMsg.Hide down to the league
		// controller.
		_leagueController.OnHideBaseMsg();
	}
}
