/*
 * Entry page of the elite cup: a left-hand list of groups and a paged scroll view of team brackets
 * for the current group. OnEnable resets the view, registers OnScrollPage and loads the current
 * group. ChangeGroup uses local data unless the group is 0 or expired, in which case
 * RequestGroupData fetches it. Once data is in place, RefreshScrollViewPage redraws both sides and
 * StartUpdateSchedule arms a single timer that requests the group again after LeftUpdateTime. The
 * scroll view calls OnScrollPage to fill visible panels and to pass its current page to the group
 * data.
 */
using System;
using System.Collections;
using Common.Data;
using Common.Settings;
using Common.Settings.Tables;
using Engine.Message;
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 進入比賽頁面
/// </summary>
public class EliteEntryPage : BasePage {

    [HeavyDutyInspector.Comment("比賽時間", HeavyDutyInspector.CommentType.Info)]
    public Text TxTime;
    [HeavyDutyInspector.Comment("左側群組列表", HeavyDutyInspector.CommentType.Info)]
    public EliteEntryGroup[] LeftGroups;
    [HeavyDutyInspector.Comment("右側群組滑動列表", HeavyDutyInspector.CommentType.Info)]
    public ScrollViewPage_SomeItem ScrollVeiw;
    [HeavyDutyInspector.Comment("觀看比賽按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button BtnGame;

    /// <summary>
    /// Holds the pending refresh so a restart can stop it; only one timer runs at a time.
    /// </summary>
    IEnumerator _updateTask;
    static readonly string[] WEEK_NAME = new []{"週日", "週一", "週二", "週三", "週四", "週五", "週六"};
    /// <summary>
    /// Private and static, and cleared on first use, so jumping to the player's own page happens
    /// only on the first refresh while the app runs.
    /// </summary>
    static bool _showMyTeamPage = true;

    /// <summary>
    /// 打開季賽積分排行榜
    /// </summary>
    public void OpenLastSeasonRankPage() {
        EliteController.OpenLastSeasonRankPage();
    }

    /// <summary>
    /// 觀看比賽
    /// </summary>
    public void OpenGamePage() {
        EliteController.OpenGamePage();
    }

    void OnEnable()
    {
        EliteTopBar.ShowEliteTitle();
        TxTime.text = string.Empty;
        LeftGroups.ForEach(g=>g.Clear());
        // The callback is added on every enable and removed in OnDisable, so it is registered only
        // once while the page is active.
        ScrollVeiw.Initialize(ScrollVeiw.pageNum);
        ScrollVeiw.AddCallback(OnScrollPage);
        // A current group index of 0 makes ChangeGroup ask the server.
        ChangeGroup(Datas.EliteData.CurrentGroupData.GroupIndex);

    }

    void OnDisable()
    {
        ScrollVeiw.RemoveCallback(OnScrollPage);
    }

    /// <summary>
    /// 按下頁籤按鈕更換群組，按鈕名稱去掉前 5 個字元後轉成群組代號
    /// </summary>
    /// <param name="tabButton"></param>
    public void ChangeGroup(Cyrevio.UI.TabButton tabButton)
    {
        // The first 5 characters are dropped; for example a button named "Group3" gives "3", which
        // is parsed to 3. Int32.Parse throws if the rest is not an integer.
        var groupIndex = tabButton.name.Remove(0, 5);
        ChangeGroup(Int32.Parse(groupIndex));
    }

    /// <summary>
    /// 更換群組
    /// </summary>
    /// <param name="groupIndex">群組代號</param>
    public void ChangeGroup(int groupIndex) {

        // The button stays disabled until a refresh sets it from IsStart, and old panels are
        // cleared so no stale teams show while a request is pending.
        BtnGame.interactable = false;
        ScrollVeiw.GetComponentsInChildren<EliteEntryTeamGroup>().ForEach(p=>p.Clear());
        // Group 0 always goes to the server; the reply's "group" field then decides which group is
        // stored and shown.
        if (groupIndex == 0 || Datas.EliteData.GroupDatas[groupIndex].IsExpire) //群組 0 或本地端資料過時，向 server 要求
        {
            StartCoroutine(RequestGroupData(groupIndex));
        }
        else //直接使用本機群組資料
        {
            Datas.EliteData.CurrentGroupData = Datas.EliteData.GroupDatas[groupIndex];
            RefreshScrollViewPage();
            StartUpdateSchedule();
        }
    }

    void StartUpdateSchedule()
    {
        if (_updateTask != null)
        {
            StopCoroutine(_updateTask);
            _updateTask = null;
        }

        _updateTask = UpdateTask();
        StartCoroutine(_updateTask);
    }

    IEnumerator UpdateTask()
    {
        // Captured before waiting, so the timer requests the group that armed it.
        var groupIndex = Datas.EliteData.CurrentGroupData.GroupIndex;
        yield return CoroutineEx.WaitForFixedSeconds(Datas.EliteData.CurrentGroupData.LeftUpdateTime);
        StartCoroutine(RequestGroupData(groupIndex));
    }

    void OnScrollPage(ScrollViewPageEvent e)
    {
        var groupData = Datas.EliteData.CurrentGroupData;
        for (var i = 0; i < e.ScrollItems.Length; i++)
        {
            // The index set by the scroll view is used directly as the page index into PageDatas.
            var pageIndex = e.ScrollItems[i].Index; //值由 ScrollView 設定
            var pageData = groupData.PageDatas[pageIndex];
            var group = e.ScrollItems[i].Panel.GetComponent<EliteEntryTeamGroup>();
            group.SetData(pageData.Name, pageData.TeamDatas, pageData.TeamResultDatas);
        }

        // Passes the scroll view's current page on to the group data.
        groupData.ChangePage(e.CurrentPage);
    }

    /// <summary>
    /// 向 server 要求資料
    /// </summary>
    /// <returns></returns>
    IEnumerator RequestGroupData(int groupIndex)
    {
        var req = new RID441Request(groupIndex);
        yield return NetManager.Send(req);
        switch (req.Status)
        {
            case StatusCode.SUCCESS:
                var serverData = req.Result;
                // The requested index is replaced by the one in the reply; for example a request
                // for 0 is stored under the group number the server returns.
                groupIndex = serverData["group"][0].IntValue;
                Datas.EliteData.GroupDatas[groupIndex].SetData(serverData);
                Datas.EliteData.CurrentGroupData = Datas.EliteData.GroupDatas[groupIndex];
                RefreshScrollViewPage();
                StartUpdateSchedule();
                break;
            case StatusCode.NOT_FIND_EXIST_ELITE:
                // On failure there is no refresh and no new timer; other statuses are ignored.
                MessageManager.YesMessage("尚無菁英盃資料");
                break;
        }
    }

    void RefreshScrollViewPage()
    {
        var groupData = Datas.EliteData.CurrentGroupData;
        TxTime.text = SBSettings.String[55013].Msg;
        for (int i = 0, iMax = LeftGroups.Length; i < iMax; i++)
        {
            if (i < groupData.MaxGroupCount)
            {
                // Left slot i shows group i + 1; for example a MaxGroupCount of 3 fills slots 0 to
                // 2 with groups 1 to 3 and hides the rest.
                var data = Datas.EliteData.GroupDatas[i + 1];
                LeftGroups[i].SetData(data);
                LeftGroups[i].gameObject.SetActive(true);
            }
            else
            {
                LeftGroups[i].gameObject.SetActive(false);
            }

        }

        // Marks the current group's tab without raising the tab event, so ChangeGroup is not
        // triggered again; this requires GroupIndex to be between 1 and LeftGroups.Length.
        LeftGroups[groupData.GroupIndex - 1].GetComponent<Cyrevio.UI.TabButton>().IsOnWithoutDispatchEvent = true;

        var pageCount = groupData.PageCount;

		// Only on the first refresh: the view moves to the first page where the player's team
		// takes part.
		if (_showMyTeamPage) {
			_showMyTeamPage = false;
	        //有我的隊伍就直接跳轉到該頁
	        for (int i = 0; i < pageCount; i++) {
	            if (groupData.PageDatas [i].HasMeJoin) {
	                groupData.ChangePage (i);
	                break;
	            }
	        }

		}


        //觀看比賽按鈕
        BtnGame.interactable = groupData.IsStart;

        // The page count is set before moving, so the target page lies inside the new range.
        ScrollVeiw.ResetMaxPage(pageCount);
        ScrollVeiw.ToTargetPage(groupData.CurrentPageData.PageIndex);


    }




}
