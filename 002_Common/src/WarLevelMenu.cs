/*
 * Lists war regions in a scrolling menu, filters them by state, and places each activity region
 * after its parent. Each show rebuilds the list from Datas.WarData with the last used filter,
 * reselects the last chosen region, and fills the top-left panel with that region's captain.
 * Tapping the region that is already selected hands it to WarController, which loads it and opens
 * the map. Hiding destroys every list item.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using HeavyDutyInspector;
using Engine.Datas;
using Engine.Stage;
using Engine.Audio;
using Common.Settings;
using Common.Data;
using Common.Players;
using UnityEngine.UI;

public class WarLevelMenu : BaseStage {
	private WarController _warController;

	[Comment("滾軸介面",CommentType.Info)]
	public RectTransform Content;
	[Comment("要實例的戰役主要資訊", CommentType.Info)]
	public GameObject LevelMainInfoPanel;
	[Comment("要實例的一般關卡項目", CommentType.Info)]
	public GameObject NormalLevelList;
	[Comment("要實例的活動關卡項目", CommentType.Info)]
	public GameObject ActivitiesLevelList;
	[Comment("累計球魂數", CommentType.Info)]
	public Text UITotalSoulNum;

	public enum LevelFilter {
		ALL,
		LOCK,
		CLEAR,
		MISSION
	}

	private LevelMainInfoPanel _levelMainInfoPanel;
	private IList<LevelList> _levelList;

	/// <summary>
	/// Blocks selection messages until UpdateList has finished building; ShowStage resets it to
	/// false.
	/// </summary>
	private bool _isInitialList = false;
	private LevelFilter _levelFilter;

	[Comment("球魂Tips Button", CommentType.Info)]
	public Button TipButton;

	public override void AwakeStage() {
		base.AwakeStage();
		// WarController must be bound before this stage wakes; otherwise setup stops before the
		// panel and list are created.
		_warController = (WarController)StageManager.GetStage(SID.WarController);
		if(_warController == null) {
			DebugEx.LogError("WarMapMenu : WarController is Not Find"); return;
		}


		// 建立左上角戰役資料
		GameObject mainInfo = transform.gameObject.ExAddChildAUnderThenB(LevelMainInfoPanel, transform.FindChild("ScrollLevelPanel").gameObject);
		mainInfo.transform.localPosition = new Vector3(-296, -4, 0);
		_levelMainInfoPanel = mainInfo.transform.ExBindComponent<LevelMainInfoPanel>();
		_levelList = new List<LevelList>();


		// The filter is kept across shows, since ShowStage reapplies _levelFilter.
		_levelFilter = LevelFilter.ALL;
	}

	public override IEnumerator ShowStage(SID fromSid, object[] param) {
		_isInitialList = false;

		gameObject.SetActive(true);

		SwitchFilterType(_levelFilter);
		UpdateTotalSoulNum();
		CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());
		yield break;
	}

	public override void EndStage() {
		base.EndStage();
	}



	public override IEnumerator HideStage () {
		// 準備跳出此頁面
		
		ClearAllList();
		
		gameObject.SetActive(false);
		yield break;
	}

	
	/// <summary>
	/// Keeps ids in LevelIds order. CLEAR, LOCK and MISSION match the states CLEAR, LOCK and
	/// HAVE_NEW_REWARD, and ALL keeps every id.
	/// </summary>
	private IList<int> FilterLevel() {
		IList<int> list = new List<int>();
		foreach (int tId in Datas.WarData.LevelIds) {
			switch (_levelFilter) {
			case LevelFilter.ALL:
				list.Add(tId);
				break;
			case LevelFilter.CLEAR:
				if (Datas.WarData.GetLevelData(tId).State == WarMapState.CLEAR) {
					list.Add(tId);
				}
				break; 
			case LevelFilter.LOCK:
				if (Datas.WarData.GetLevelData(tId).State == WarMapState.LOCK) {
					list.Add(tId);
				}
				break; 
			case LevelFilter.MISSION:
				if (Datas.WarData.GetLevelData(tId).State == WarMapState.HAVE_NEW_REWARD) {
					list.Add(tId);
				}
				break; 
			}
		}
		return list;
	}

	/// <summary>
	/// Normal regions keep their order, and each activity region goes right after its parent, or at
	/// the end if the parent was filtered out. [1, 2, A(parent 1)] becomes [1, A, 2]; a later B
	/// with parent 1 lands ahead of A.
	/// </summary>
	private IList<int> SortLevelId(ICollection<int> list) {
		IList<int> temp = new List<int>();
		foreach (int id in list) {
			if (!Datas.WarData.GetLevelData(id).IsActivities) {
				temp.Add(id);
			}
		}
		foreach (int id in list) {
			if (Datas.WarData.GetLevelData(id).IsActivities) {
				int idx = temp.IndexOf(Datas.WarData.GetLevelData(id).ParentLevelId);
				if (idx < 0) {
					temp.Add(id);
				}else {
					temp.Insert(idx + 1, id);
				}
			}
		}
		string str = string.Empty;
		for (int i = 0; i < temp.Count; i++)	
			str = str + temp[i] + " ";
		DebugEx.Log(str);
		return temp;
	}

	private void UpdateList() {
		ClearAllList();

		// Items sit 120 units apart starting at -60, and the content height is 10 + 120 per item:
		// three items sit at -60, -180 and -300 in a content 370 tall.
		float h = -60;
		// Toggles in one ToggleGroup keep a single region highlighted at a time.
		ToggleGroup group = Content.ExBindComponent<ToggleGroup>();

		IList<int> levelIdList = SortLevelId(FilterLevel());
		// 要塞進卷軸項目的戰役主要資訊
		for (int i = 0; i < levelIdList.Count; i++) {
			WarLevelStruct levelInfo = Datas.WarData.GetLevelData(levelIdList[i]);
			GameObject obj = Content.gameObject.ExAddChild(levelInfo.IsActivities ? ActivitiesLevelList : NormalLevelList);
			obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,h - (120 * i), 0);
			LevelList list = obj.GetComponent<LevelList>();
			list.ResetCard(levelInfo);
			list.BindToggleGroup(group);
			_levelList.Add(list);
		}

		// 依據關卡數量設定捲軸項目大小
		Content.sizeDelta = new Vector2 (0, 10 + (120 * levelIdList.Count));

		SelectLastWarLevel();

		_isInitialList = true;
	}

	/// <summary>
	/// Picks the item matching the recorded region, else the first. An empty list hides the info
	/// panel and scrolls to the top; otherwise the content scrolls 115 units per index.
	/// </summary>
	private void SelectLastWarLevel() {

		// 滾動至上次選擇的關卡
		int index = -1;
		for (int i = 0; i < _levelList.Count; i++) {
			if(_levelList[i].Info.ID == Datas.WarData.RecordLastWarLevelIdList) {
				index = i;
				break;
			}
		}
		if(index == -1 && _levelList.Count > 0) {
			index = 0;
		}
		if(index == -1) {
			_levelMainInfoPanel.gameObject.SetActive(false);
			Content.anchoredPosition = new Vector2(0,0);
		}else {
			_levelMainInfoPanel.gameObject.SetActive(true);
			_levelList[index].UIToggle.isOn = true;
			OnSelectLevel(_levelList[index].Info.ID);
			Content.anchoredPosition = new Vector2(0,115 * index);
		}
	}

	// 清除列表所有項目
	private void ClearAllList() {
		for( int i = 0; i < _levelList.Count; i++ ) {
			Destroy(_levelList[i].gameObject);
		}
		_levelList.Clear();
	}
	
	private void UpdateTotalSoulNum() {
		UITotalSoulNum.text = Datas.WarData.TotalSoulNum.ToString();
	}

	// 當點擊某個關卡時更新左上角戰役資料
	private void OnSelectLevel(int levelId) {
		// Recording the id here is what lets a second tap on the same item enter the region.
		Datas.WarData.RecordLastWarLevelIdList = levelId;
		UpdateCaptainPlayerInfo(levelId);
	}

	// 更新左上角戰役資料
	private void UpdateCaptainPlayerInfo(int levelId) {
		// The captain comes from the team of the region's last part. A part id of -1 leaves the
		// panel unchanged.
		int lastPartIndex = SBSettings.Stage[levelId].MaxPartNum;
		int partId = SBSettings.Stage[levelId].GetPartId(lastPartIndex);
		if(partId != -1) {
			int teamId = SBSettings.StagePart[partId].TeamId;
			int captainPlayerID = SBSettings.PlayerTeam[teamId].CaptainId;
			PlayerBase captain = new PlayerBase(captainPlayerID);
			_levelMainInfoPanel.ResetCard(captain);
		}
	}

	// 不加player的資料因為會重新更改
	public void OnSendSelectLevelMessage(object[] param) {
		// param[0] must be a WarLevelStruct. The first tap only selects; a second tap enters the
		// region unless it is LOCK.
		if (!_isInitialList) return;

		WarLevelStruct info = (WarLevelStruct) param[0];
		if (Datas.WarData.RecordLastWarLevelIdList == info.ID) {
			if (info.State != WarMapState.LOCK) {
				DebugEx.Log("前往 " + info.ID);
				_warController.CurrentLevel = info.ID;
				CoroutineEx.StartCoroutine(_warController.OnEnterLevel());
			}
		} else {
			OnSelectLevel(info.ID);
		}
	}

	private void SwitchFilterType(LevelFilter type) {
		_levelFilter = type;
		UpdateList();
	}

	// 點擊過濾(全部)
	public void OnFilterAll() {
		SwitchFilterType(LevelFilter.ALL);
	}

	// 點擊過濾(已解鎖)
	public void OnFilterClear() {
		SwitchFilterType(LevelFilter.CLEAR);
	}

	// 點擊過濾(未解鎖)
	public void OnFilterLock() {
		SwitchFilterType(LevelFilter.LOCK);
	}

	// 點擊過濾(有任務)
	public void OnFilterMission() {
		SwitchFilterType(LevelFilter.MISSION);
	}

	// Tips
	public void OnShowTip() {
		TipManager.ShowTip(Tip.TipID.NormalTip, SBSettings.String[30259].Msg, 
			new Vector3(TipButton.transform.position.x + 100, TipButton.transform.position.y + 25 ,0));
	}

}
