/*
 * Record section of the tournament with four tabs, team ranking, schedule, playoff bracket and
 * player records, plus a team filter that is shown only for the schedule and player record tabs.
 * Data is cached per tab and team in the current page's record data. A tab or team change checks
 * that cache, requests new data on expiry and redraws from the cache on success. After each redraw
 * a timer waits out the data's remaining time and requests again, and only one timer runs at a
 * time. The filter list is filled once per enable, from the rank tab.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.UI;
using Common.Data;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using Engine.Utility;

public class EliteRecordPage : MonoBehaviour
{
    #region 分頁物件

    [Comment("戰績排行", CommentType.Info)]
    public EliteRecordRankPage RankPage;
    [Comment("比賽日程", CommentType.Info)]
    public EliteRecordSchedulePage SchedulePage;
    [Comment("季後賽賽程", CommentType.Info)]
    public EliteRecordPlayoffPage PlayoffPage;
    [Comment("球員記錄", CommentType.Info)]
    public EliteRecordPlayerRecordPage PlayerRecordPage;

    [Comment("過濾欄位", CommentType.Info)]
    public FilterNamePanel FilterPanel;
    #endregion

    // ====================================================================================================

    #region 本地變數

    private SeasonTeamStruct[] _teamDatas;
    private EliteData.RecordStruct _recordDatas;
    private EliteData.RecordType _currentType;
    /// <summary>
    /// Reset on every enable so the filter list is rebuilt from the first rank data shown.
    /// </summary>
    private bool _hasInitFilterPanel;
    /// <summary>
    /// Handle of the running refresh timer, stopped before a new one starts.
    /// </summary>
    private IEnumerator _updateSchedule = null;
    #endregion

    #region 事件
    // 開啟頁面時
    private void OnEnable()
    {
        EliteTopBar.ShowRecordTitle();

        EliteData.PageStruct pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;
        _teamDatas = pageData.TeamDatas;
        _recordDatas = pageData.RecordData;

        FilterPanel.Clear();
        _hasInitFilterPanel = false;

        // Each opening starts on the rank tab, and that tab's refresh is what builds the filter
        // list.
        ChangePage(EliteData.RecordType.Rank);
    }

    // 過濾隊伍時
    public void ChangeTeam(SeasonTeamStruct team)
    {
        // The chosen team applies to whichever tab is current.
        CheckedIfNeedRequestOrRefreshUI(_currentType, team);
    }
    #endregion

    #region 按鈕事件

    // 分頁按鈕點擊時
    public void ChangePage(TabButton btn)
    {
        // The tab's name minus its first six characters is the RecordType value; a name like
        // RecTab3 gives 3.
        int index = int.Parse(btn.name.Remove(0, 6));
        ChangePage((EliteData.RecordType)index);
    }
    #endregion

    #region 切換頁面

    private void ChangePage(EliteData.RecordType type)
    {
        _currentType = type;

        FilterPanel.SetActive(type == EliteData.RecordType.Schedule || type == EliteData.RecordType.PlayerRecord);
        RankPage.SetActive(type == EliteData.RecordType.Rank);
        SchedulePage.SetActive(type == EliteData.RecordType.Schedule);
        PlayoffPage.SetActive(type == EliteData.RecordType.Playoff);
        PlayerRecordPage.SetActive(type == EliteData.RecordType.PlayerRecord);

        // Passes whatever team the filter currently has checked.
        CheckedIfNeedRequestOrRefreshUI(type, FilterPanel.CheckedTeam);
    }
    #endregion

    #region 更新控制
    // 檢查資料是否過期，若過期則請求資料
    private void CheckedIfNeedRequestOrRefreshUI(EliteData.RecordType type, SeasonTeamStruct team)
    {
        // Expired data is requested, and RequestRecordData calls back here on success, which then
        // takes the else branch.
        if (_recordDatas.IsExpire(type, team))
        {
            StartCoroutine(RequestRecordData(type, team));
        }
        else
        {
            RefreshPage(type, team);

            // Stopping the old timer first means switching tab or team cancels the previous
            // refresh.
            if (_updateSchedule != null)
                StopCoroutine(_updateSchedule);

            _updateSchedule = StartUpdateSchedule(type, team);
            StartCoroutine(_updateSchedule);
        }
    }

    private IEnumerator StartUpdateSchedule(EliteData.RecordType type, SeasonTeamStruct team)
    {
        int leftTime = _recordDatas.LeftUpdateTime(type, team);
        yield return CoroutineEx.WaitForFixedSeconds(leftTime);
        // The timer requests directly without checking expiry, and the reply restarts the cycle.
        StartCoroutine(RequestRecordData(type, team));
    }
    #endregion

    #region 請求資料
    // 要求資料
    private IEnumerator RequestRecordData(EliteData.RecordType type, SeasonTeamStruct team)
    {
        EliteData.PageStruct pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;
        // A null team is sent as an empty id.
        string teamId = team == null ? string.Empty : team.Id;

        var req = new RID445Request(pageData.GroupIndex, pageData.PageIndex, (int)type, teamId);
        yield return NetManager.Send(req);

        // Only success and BPM_FAIL are handled; other statuses leave the page unchanged and start
        // no new timer.
        switch (req.Status)
        {
            case ReturnID.SUCCESS: // 成功取得
                _recordDatas.SetData(type, team, req.Result);
                CheckedIfNeedRequestOrRefreshUI(type, team);
                break;
            case ReturnID.BPM_FAIL:
                MessageManager.YesMessage("無菁英盃資料");
                // On failure the message is shown and then the user is sent to the entry page.
                EliteController.OpenEntryPage();
                break;
        }
    }
    #endregion

    #region 更新ＵＩ
    // 請求成功後刷新資料
    private void RefreshPage(EliteData.RecordType type, SeasonTeamStruct team)
    {
        Json data = _recordDatas.GetData(type, team);

        switch (type)
        {
            case EliteData.RecordType.Rank:
                // Built once per enable: the filter lists the teams in rank order and selects the
                // user's team, or the top team when the user's team isn't in the list.
                if (!_hasInitFilterPanel)
                {
                    SeasonTeamStruct[] rankSeasonTeamStructs = GetTeamRankData(type, null);

                    SeasonTeamStruct me = rankSeasonTeamStructs.FirstOrDefault(t => t.Id == Datas.UserData.Id);

                    if (me != null)
                    {
                        FilterPanel.SetData(rankSeasonTeamStructs, me);
                    }
                    else
                    {
                        FilterPanel.SetData(rankSeasonTeamStructs, rankSeasonTeamStructs[0]);
                    }

                    _hasInitFilterPanel = true;
                }

                RankPage.RefreshUI(_teamDatas, data);
                break;
            case EliteData.RecordType.Schedule:
                // The schedule and player record tabs refill the filter from their own team order
                // and pass no selection.
                FilterPanel.SetData(GetTeamRankData(type, team), null);
                SchedulePage.RefreshUI(team, _teamDatas, data);
                break;
            case EliteData.RecordType.Playoff:
                PlayoffPage.RefreshUI(_teamDatas, data);
                break;
            case EliteData.RecordType.PlayerRecord:
                FilterPanel.SetData(GetTeamRankData(type, team), null);
                PlayerRecordPage.RefreshUI(team, data);
                break;
        }
    }

    private SeasonTeamStruct[] GetTeamRankData(EliteData.RecordType type, SeasonTeamStruct team)
    {
        // With no rank data, the page's team list is returned as it stands.
        Json rankData = _recordDatas.GetTeamRank(type, team);

        if (rankData == null)
        {
            return _teamDatas;
        }

        // The array is sized to the full team count, so slots past rankData.Count stay null.
        SeasonTeamStruct[] datas = new SeasonTeamStruct[EliteData.MAX_TEAM_COUNT];
        int index = 0;

        for (int i = 0, imax = rankData.Count; i < imax; i++)
        {
            if (type == EliteData.RecordType.Rank)
            {
                // Rank entries are rows whose [0] is a 1-based team number, while other tabs send
                // bare numbers. Rank rows [3,…] and [1,…] give datas[0] = _teamDatas[2] and
                // datas[1] = _teamDatas[0].
                index = rankData[i][0].IntValue - 1;
            }
            else
            {
                index = rankData[i].IntValue - 1;
            }

            datas[i] = _teamDatas[index];
        }

        return datas;
    }
    #endregion
}
