/*
 * Hosts the regular-season tab pair, a rank page and a record page, and switches between them by
 * tab. The chosen tab sits in a static field, so an instance enabled later reopens on the last tab
 * used. RefreshUI sets the title from the current page data and forwards to both sub-pages, each
 * of which returns early while inactive.
 */
using System;
using System.Collections.Generic;
using Cyrevio.UI;
using Common.Data;
using Engine.Message;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Net;
using Common.Settings;
using Common.Players.Enums;
using DG.Tweening;

public class EliteGameGamePage : BasePage
{
    [Comment("賽事抬頭", CommentType.Info)]
    public Text TxTitle;
    [Comment("排名頁", CommentType.Info)]
    public EliteGameGameRankPage RankPage;
    [Comment("記錄頁", CommentType.Info)]
    public EliteGameGameRecordPage RecordPage;

    enum PageType { Rank, Record }

    #region 按鈕事件

    private static PageType _currentPage = PageType.Rank;

    private void OnEnable()
    {
        ChangePage(_currentPage);
    }

    public void OnTabButtonClick(TabButton btn)
    {
        // The tab's name minus its first seven characters is the enum value; a name like TabPage1
        // gives 1, which is Record.
        var page = (PageType)Convert.ToInt32(btn.name.Remove(0, 7));
        ChangePage(page);
    }

    private void ChangePage(PageType page)
    {
        _currentPage = page;
        RankPage.gameObject.SetActive(page == PageType.Rank);
        RecordPage.gameObject.SetActive(page == PageType.Record);
    }

    #endregion

    // ====================================================================================================

    #region 供外部呼叫

    public void RefreshUI()
    {
        // Skipped while hidden, because OnEnable reopens the tab and each sub-page refreshes
        // itself when enabled.
        if (gameObject.activeSelf == false)
            return;

        TxTitle.text = Datas.EliteData.CurrentGroupData.CurrentPageData.Name;
        RankPage.RefreshUI();
        RecordPage.RefreshUI();
    } 

    #endregion
}
