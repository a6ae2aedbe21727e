/*
 * Base class for simple paged item pickers. InitialPanel puts one ItemPrefab instance under each
 * Item0, Item1, ... child of Content. SetItemList stores the item IDs, computes the page count and
 * shows the current page through the ResetItem hook. SelectPage shows the page text and button
 * states, and its upward messages reach the four OnSend...Message handlers, which move the page
 * and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using HeavyDutyInspector;
using Engine.Stage;

/// <summary>
/// 選擇物件(藥水等等...)直接以這個物件為基底做出選擇免服務器的簡單介面
/// </summary>
public abstract class SelectPanel : BaseStage
{
    [Comment("介面內容", CommentType.Info)]
    public Transform Content;
    [Comment("要生成的物品Prefab", CommentType.Info)]
    public GameObject ItemPrefab;
    [Comment("切換頁數", CommentType.Info)]
    public SelectPageObj SelectPage;

    private int _currectPage;
    /// <summary>
    /// Clamps the same way as in SelectCardPanel: it counts from 0, stays within 0.._maxPage-1, and
    /// is 0 when there are no pages.
    /// </summary>
    protected int CurrectPage
    {
        get { return _currectPage; }
        private set
        {
            _currectPage = value;
            if (_maxPage > 0)
            {
                if (_currectPage >= _maxPage)
                {
                    _currectPage = (_maxPage - 1);
                }

                if (_currectPage < 0)
                {
                    _currectPage = 0;
                }
            }
            else
            {
                _currectPage = 0;
            }
        }
    }

    protected int _maxPage;

    protected IList<int> _itemList;
    protected IList<GameObject> _objList;

    /// <summary>
    /// Awakes the stage.
    /// </summary>
    public override void AwakeStage()
    {
        base.AwakeStage();

        if (Content == null)
        {
            DebugEx.LogError("GrantItem : Content is Not Find");
        }

        _currectPage = 0;
        _maxPage = 0;

        InitialPanel();
    }

    /// <summary>
    /// Ends the stage.
    /// </summary>
    public override void EndStage()
    {
        if (_itemList != null)
            _itemList.Clear();

        if (_objList != null)
            _objList.Clear();
    }

    /// <summary>
    /// 初始化介面
    /// </summary>
    private void InitialPanel()
    {
        _objList = new List<GameObject>();
        while (true)
        {
            // Stops at the first missing ItemN child. The slot count becomes the page size.
            string itemPositionStr = "Item" + _objList.Count;
            Transform itemPosition = Content.FindChild(itemPositionStr);
            if (itemPosition != null)
            {
                _objList.Add(itemPosition.gameObject.ExAddChildLowestOrder(ItemPrefab));
            }
            else
            {
                DebugEx.Log("一共 [ ", _objList.Count, " ] 個道具介面");
                break;
            }
        }
    }

    /// <summary>
    /// 設定道具列表
    /// </summary>
    /// <param name="items"></param>
    protected void SetItemList(IList<int> items, int targetPage = 0)
    {
        _itemList = items;
        // Needs at least one slot. The page count rounds up: 7 items on 3 slots gives 2+1 = 3
        // pages.
        _maxPage = (_itemList.Count % _objList.Count == 0) ? (_itemList.Count / _objList.Count) : (_itemList.Count / _objList.Count) + 1;
        CurrectPage = targetPage;

        UpdateItemPanel();
        UpdatePageInfo();
        UpdatePageBtn();
    }

    /// <summary>
    /// 更新道具介面
    /// </summary>
    protected void UpdateItemPanel()
    {
        // With 3 slots, page 2 starts at item 6. For 7 items only one slot is shown there and the
        // other two are hidden.
        int itemNumber = CurrectPage * _objList.Count;
        for (int idx = 0; idx < _objList.Count; ++idx)
        {

            if (itemNumber < _itemList.Count)
            {
                int itemID = _itemList[itemNumber];
                ResetItem(_objList[idx], itemID);
                _objList[idx].SetActive(true);
            }
            else
            {
                _objList[idx].SetActive(false);
            }
            ++itemNumber;
        }
    }

    /// <summary>
    /// 重置道具介面資訊
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="itemID"></param>
    protected virtual void ResetItem(GameObject obj, int itemID)
    {

    }

    /// <summary>
    /// 更新按鈕
    /// </summary>
    protected virtual void UpdatePageBtn()
    {
        // When SelectPage is null, the page text and buttons are left alone.
        if (SelectPage == null)
            return;

        SelectPage.UpdatePageBtn(CurrectPage, _maxPage);
    }

    /// <summary>
    /// 更新頁數顯示
    /// </summary>
    protected virtual void UpdatePageInfo()
    {
        if (SelectPage == null)
            return;

        int crtPage = CurrectPage + 1;
        // With no items, _maxPage is 0 and crtPage is 1, so the cap makes the text read 0 / 0.
        SelectPage.UpdatePageInfo(string.Format("{0} / {1}", (crtPage > _maxPage) ? _maxPage : crtPage, _maxPage));
    }

    /// <summary>
    /// 道具數量
    /// </summary>
    /// <returns></returns>
    protected int GetItemNumber()
    {
        return _itemList.Count;
    }

    #region 點擊訊息

    /// <summary>
    /// 收到點擊下一頁的訊息
    /// </summary>
    public void OnSendNextBtnMessage()
    {
        // Relies on the setter's clamp, so pressing next on the last page stays there.
        CurrectPage++;
        UpdateItemPanel();
        UpdatePageInfo();
        UpdatePageBtn();
    }

    /// <summary>
    /// 收到點擊上一頁的訊息
    /// </summary>
    public void OnSendLastBtnMessage()
    {
        CurrectPage--;
        UpdateItemPanel();
        UpdatePageInfo();
        UpdatePageBtn();
    }

    /// <summary>
    /// 收到點擊最後一頁的訊息
    /// </summary>
    public void OnSendNextFinalBtnMessage()
    {
        // With no pages this gives -1, which the setter turns into 0.
        CurrectPage = (_maxPage - 1);
        UpdateItemPanel();
        UpdatePageInfo();
        UpdatePageBtn();
    }

    /// <summary>
    /// 收到點擊第一頁的訊息
    /// </summary>
    public void OnSendLastFinalBtnMessage()
    {
        CurrectPage = 0;
        UpdateItemPanel();
        UpdatePageInfo();
        UpdatePageBtn();
    }
    #endregion
}
