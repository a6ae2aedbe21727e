/*
 * Switches the right-hand pages of the joined league view and keeps the left tab panel in step.
 * Show builds the page array on first use, shows only the page that matches the requested type and
 * requests yesterday's reward status. SwitchPageClick picks a page by array index, sending the
 * league page back through CorpsControl.IntoCorp to refresh. ShowCDMSG turns the last update time
 * into a wait message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Common.Data.Datas;
using Common.Settings;
using Engine.Net;
using Engine.Utility;
using HeavyDutyInspector;
using UnityEngine;

public class CorpsLeagueController : MonoBehaviour
{
	[Comment("左邊按鈕列表", CommentType.Info, 0)]
	public CorpsLeagueLeftPanel _leftPanel;

	[Comment("右方主介面[1.球團資訊, 2.團員列表, 3.球團營收, 4.球團日誌, 5.球團管理]", CommentType.Info, 0)]
	public CorpsLeaguePage _CorpsLeaguePage;

	public CorpsMemberPage _CorpsMemberPage;

	public CorpsDonatePage _CorpsDonatePage;

	public CorpsJournalPage _CorpsJournalPage;

	public CorpsManagePage _CorpsManagePage;

	public ICorpsPage _CurrentPagePanel;

	public ICorpsPage[] _AllRightPanel;

	private void initial()
	{
		// This array order fixes the indices used by SwitchPageClick: 0 league, 1 member, 2
		// donate, 3 journal, 4 manage. Show must run before SwitchPageClick, because Show builds
		// this array.
		ICorpsPage[] array = new ICorpsPage[5] { _CorpsLeaguePage, _CorpsMemberPage, _CorpsDonatePage, _CorpsJournalPage, _CorpsManagePage };
		_AllRightPanel = array;
	}

	public void SwitchPageClick(int pageIndex)
	{
		_AllRightPanel.ForEach(delegate(ICorpsPage c)
		{
			// Every page, including the target, is hidden first, and then only the chosen page is
			// shown.
			c.Hide();
		});
		_CurrentPagePanel = _AllRightPanel[pageIndex];
		if (_CurrentPagePanel is CorpsLeaguePage)
		{
			// The league page is not shown directly; IntoCorp refetches data and shows the info
			// page.
			CoroutineEx.StartCoroutine(_CorpsLeaguePage.CorpsControler.IntoCorp());
		}
		else
		{
			_CurrentPagePanel.Show();
		}
		CorpsTop component = GameObject.Find("Canvas/CorpsController/ManuPoint").GetComponentInChildren<CorpsTop>();
		component.OnShowTeachIcon(_CurrentPagePanel.ShowTeachIcon);
	}

	public void ShowCDMSG(DateTime lastTime)
	{
		DateTime now = DateTime.Now;
		// Times are converted to seconds since midnight. Example: last 10:00:00 is 36000, now
		// 10:00:20 is 36020, and with UPDATE_CD 1 the end is 36060. That leaves 40 seconds, shown
		// as 0 minutes 40 seconds.
		int num = (lastTime.Hour * 60 + lastTime.Minute) * 60 + lastTime.Second;
		int num2 = (now.Hour * 60 + now.Minute) * 60 + now.Second;
		int num3 = num + CorpsControl.UPDATE_CD * 60;
		int num4 = num3 - num2;
		int num5 = num4 % 60;
		int num6 = num4 / 60 % 60;
		CommonMessage.createOkUI(SBSettings.CorpsDefinition[70058].StrName.ExCombineString(num6, num5));
	}

	public void Show(Corps_League_Page_Type pageType)
	{
		if (_AllRightPanel == null)
		{
			initial();
		}
		ICorpsPage[] array = _AllRightPanel;
		foreach (ICorpsPage corpsPage in array)
		{
			// If no page matches the type, _CurrentPagePanel keeps its previous value.
			if (corpsPage.PageType == pageType)
			{
				_CurrentPagePanel = corpsPage;
			}
			else
			{
				corpsPage.Hide();
			}
		}
		_CurrentPagePanel.Show();
		_leftPanel.Show();
		base.gameObject.SetActive(value: true);
		CoroutineEx.StartCoroutine(RequestRewardStatus());
	}

	private IEnumerator RequestRewardStatus()
	{
		RID417Request requestEntity = new RID417Request(RID417Request.RID417Type.STATUS);
		yield return (object)NetManager.Send(requestEntity);
		if (requestEntity.Result == null)
		{
			DebugEx.LogError((object)"rid 417 is null");
			yield break;
		}
		if (requestEntity.Status == 100)
		{
			// Status 100 starts the out-of-league flow, and the reward status below is still
			// written from "s".
			CoroutineEx.StartCoroutine(_CorpsDonatePage._corpsControler.OutOfLeague());
		}
		// The integer "s" is cast straight to the reward status enum.
		CorpsData.OwnDatas.DonateYesterday.RewardStatus.Value = (CorpsDonateStruct.EnumRewardStatus)requestEntity.Result["s"].IntValue;
	}

	public void Hide()
	{
		base.gameObject.SetActive(value: false);
	}

	public void OnHideBaseMsg()
	{
		_CorpsManagePage.OnHideBaseMsg();
		// The manager tab is rechecked after a popup closes, since the player's position may have
		// changed.
		_leftPanel.UpdateManagerBtn();
	}
}
