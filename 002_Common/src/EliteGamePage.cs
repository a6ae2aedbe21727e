/*
 * Root of the running tournament view: it shows the regular-season page or the playoff page
 * according to the current page's game type, and it keeps the data current. On Awake it hides both
 * pages, caches the page data and checks expiry. Expired data is requested; on success it is
 * stored and checked again, which then refreshes the UI and starts a timer. When that timer, set
 * to the data's remaining update time, runs out, the same check repeats.
 */
using Common.Data;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;

public class EliteGamePage : MonoBehaviour
{
    [Comment("季賽頁面", CommentType.Info)]
    public EliteGameGamePage GamePage;
    [Comment("季後賽頁面", CommentType.Info)]
    public EliteGamePlayoffPage PlayoffPage;

    private EliteData.PageStruct _pageData;
    /// <summary>
    /// Handle of the running timer, kept so a new schedule stops the old one instead of leaving two
    /// running.
    /// </summary>
    private IEnumerator _updateTask = null;

    #region 事件

    private void Awake()
    {
        EliteTopBar.ShowEliteTitle();

        PlayoffPage.SetActive(false);
        GamePage.SetActive(false);

        _pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;

        CheckIfNeedUpdateElseRefreshUI();
    }

    #endregion

    #region 更新控制

    private void CheckIfNeedUpdateElseRefreshUI()
    {
        if (_pageData.GameData.IsExpire)
        {
            // RequestGameData calls back into this check on success, so a request is always
            // followed by a refresh and a new timer.
            StartCoroutine(RequestGameData());
        }
        else
        {
            RefreshUI();
            StartUpdateSchedule();
        }
    }

    private void StartUpdateSchedule()
    {
        if (_updateTask != null)
        {
            StopCoroutine(_updateTask);
            _updateTask = null;
        }

        _updateTask = UpdateTask();
        StartCoroutine(_updateTask);
    }

    private IEnumerator UpdateTask()
    {
        yield return CoroutineEx.WaitForFixedSeconds(_pageData.GameData.LeftUpdateTime);
        CheckIfNeedUpdateElseRefreshUI();
    }

    #endregion

    #region 請求資料

    private IEnumerator RequestGameData()
    {
        var req = new RID444Request(_pageData.GroupIndex, _pageData.PageIndex);
        yield return NetManager.Send(req);

        // Only success and BPM_FAIL are handled; any other status leaves the page as it is, with
        // no timer running.
        switch (req.Status)
        {
            case ReturnID.SUCCESS: // 成功取得
                _pageData.SetGameData(req.Result);
                CheckIfNeedUpdateElseRefreshUI();
                break;
            case ReturnID.BPM_FAIL:
                MessageManager.YesMessage("無法取得比賽資料");
                // On failure the message is shown and then the user is sent back to the entry
                // page.
                EliteController.OpenEntryPage();
                break;
        }
    }

    #endregion

    #region 更新UI

    private void RefreshUI()
    {
        GamePage.SetActive(_pageData.GameData.Type == EliteData.GameType.Game);
        PlayoffPage.SetActive(_pageData.GameData.Type == EliteData.GameType.Playoff);

        // Both pages are told to refresh, but each returns early while inactive, so only the page
        // that matches the type actually updates.
        GamePage.RefreshUI();
        PlayoffPage.RefreshUI();
    }

    #endregion

    #region 按鈕事件
    public void OpenRecordPage()
    {
        EliteController.OpenRecordPage();
    }

    public void OpenRewardPage()
    {
        EliteController.OpenAwardPage();
    }
    #endregion
}
