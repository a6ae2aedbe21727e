/*
 * Drives a team filter drop-down. SetData supplies the team list and an optional current choice,
 * and ShowPanel opens the panel and sizes the recycling list to the team count. The list calls
 * SetFilterItemData for each row it shows. Choosing a row records the team, raises
 * CheckedFilterItemEvent, closes the panel and updates the button. Until SetData has run,
 * ShowPanel only logs an error.
 */
using Cyrevio.UI;
using UnityEngine;
using UnityEngine.Events;
using HeavyDutyInspector;
using DG.Tweening;

/// <summary>
/// 下拉選單底下的面板(可自訂選項需求)
/// </summary>
public class FilterNamePanel : BasePage
{
    #region IN EDITOR
    [HeavyDutyInspector.Comment("按鈕名稱", CommentType.Info)]
    public FilterNameItem FilterButton;

    [HeavyDutyInspector.Comment("過濾面板(要顯示/隱藏的面板)", CommentType.Info)]
    public GameObject FilterPanel;

    [HeavyDutyInspector.Comment("過濾欄位捲軸內容", CommentType.Info)]
    public InfiniteLayoutGroup FilterContent;

    [Comment("被選取的欄位事件", CommentType.Info)]
    public OnCheckedFilterItemEvent CheckedFilterItemEvent = new OnCheckedFilterItemEvent();

    [System.Serializable]
    public class OnCheckedFilterItemEvent : UnityEvent<SeasonTeamStruct> { };

    #endregion

    #region Private Properties

    /// <summary>
    /// 隊伍資訊
    /// </summary>
    SeasonTeamStruct[] _teamDatas;

    public SeasonTeamStruct CheckedTeam { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// 清掉資料
    /// </summary>
    public void Clear()
    {
        FilterButton.Clear();
        FilterPanel.SetActive(false);
        // Clear leaves the team list and CheckedTeam as they were, so ShowPanel still works
        // afterwards.
        FilterContent.ChildCount = 0;
    }

    /// <summary>
    /// 設定隊名過濾資料
    /// </summary>
    public void SetData(SeasonTeamStruct[] teamDatas, SeasonTeamStruct checkedTeam = null)
    {
        _teamDatas = teamDatas;
        // A null choice keeps the previous CheckedTeam and button, so passing a new list alone
        // does not reset the selection.
        if (checkedTeam != null)
        {
            CheckedTeam = checkedTeam;
            FilterButton.SetData(CheckedTeam);
        }
    }

    /// <summary>
    /// 開啟隊名過濾面板
    /// </summary>
    public void ShowPanel()
    {
        if (_teamDatas == null)
        {
            DebugEx.LogError("FilterNamePanel.SetData方法尚未執行過!");
            return;
        }
        FilterPanel.SetActive(true);
        FilterContent.ChildCount = _teamDatas.Length;
    }

    /// <summary>
    /// 關閉隊名過濾面板
    /// </summary>
    public void HidePanel()
    {
        FilterPanel.SetActive(false);
    }

    /// <summary>
    /// for InfiniteLayoutGroup 內容插入資料使用 (刷新物件，因為滾動時物件會回收再利用顯示其他內容)
    /// </summary>
    public void SetFilterItemData(int index, GameObject go)
    {
        // Rows are reused while scrolling, so each call rewrites both the team and the tab state;
        // index must lie within the team list.
        var team = _teamDatas[index];
        go.GetComponent<FilterNameItem>().SetData(team);
        // The tab is on only for the row whose team == CheckedTeam.
        go.GetComponent<TabButton>().IsOnWithoutDispatchEvent = (team == CheckedTeam);
    }

    /// <summary>
    /// 隊名過濾選取時
    /// </summary>
    public void CheckedFilterItem(TabButton item)
    {
        CheckedTeam = item.GetComponent<FilterNameItem>().Team;
        CheckedFilterItemEvent.Invoke(CheckedTeam);        
        FilterPanel.SetActive(false);
        FilterButton.SetData(item.GetComponent<FilterNameItem>().Team);
    }

    #endregion
}
