/*
 * Base class for stages that show player cards in pages of fixed slots, where the user can select
 * cards, sort them and filter them. AwakeStage sets the default sort and filter, then calls
 * InitialPanel, which fills _minCardList with one MinCard per slot found under Content. A subclass
 * passes IDs to SetPlayerList, which computes the page count and redraws the visible slots,
 * selection marks and masks. OnSort, OnFilter and OnChangeIncrease only record a change;
 * OnSortCard or OnFilterCard later apply it through the subclass's UpdateSelectList, which can use
 * SortList, SubSortList and FilterList. Page changes arrive through OnSendPageChangedMessage,
 * which reads _selectPage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using HeavyDutyInspector;
using CardEditor.Method;
using Engine.Stage;
using Common.Data;
using Common.Settings;
using Common;
using System;

/// <summary>
/// 選擇卡片介面
/// </summary>
public abstract class SelectCardPanel : BaseStage
{
    [Comment("介面內容", CommentType.Info)]
    public Transform Content;
    [Comment("要生成的卡片Prefab", CommentType.Info)]
    public GameObject CardPrefab;
    [Comment("切換頁數物件座標", CommentType.Info)]
    public GameObject SelectPagePosition;

    /// <summary>
    /// Page selector whose CurrentPage and TotalPage count from 1. SetPlayerList reads it without a
    /// null check, so it must be assigned before that call.
    /// </summary>
    protected CommonPageSelector _selectPage;

    /// <summary>
    /// Optional buttons. UpdateSortBtn and UpdateFilterBtn skip any button that is left null.
    /// </summary>
    [Background(ColorEnum.Green)]
    [Comment("選擇卡片的介面資訊(可忽略)", CommentType.Info)]
    public PanelInfo Info;

    [Serializable]
    public class PanelInfo
    {
        [Comment("排序按鈕(可忽略)", CommentType.Info)]
        public Button SortBtn;
        [Comment("篩選按鈕(可忽略)", CommentType.Info)]
        public Button FilterBtn;
    }

    private int _currectPage;
    /// <summary>
    /// Zero-based page index. The setter clamps it into 0.._maxPage-1 and forces 0 when there are
    /// no pages. With _maxPage 3, setting 5 gives 2 and setting -1 gives 0.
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
    protected SelectFilter _currectFilter;
    protected SortData _currectSort;
    /// <summary>
    /// OnSort, OnFilter and OnChangeIncrease set this only when a value really changes. OnSortCard
    /// or OnFilterCard clear it, and they rebuild the list only while it is set.
    /// </summary>
    private bool _isChangeSortOrFilterType;

    /// <summary>
    /// IDs of selected players. OnSendClickCardMessage toggles them, and UpdateSelectBlack marks
    /// the matching cards.
    /// </summary>
    protected IList<string> _selectPlayerIDList;
    /// <summary>
    /// IDs whose cards UpdateNormalBlack covers with a mask.
    /// </summary>
    protected IList<string> _blackPlayerIdList;
    /// <summary>
    /// Full player ID list across all pages. SetPlayerList stores it by reference.
    /// </summary>
    protected IList<string> _playerList;
    /// <summary>
    /// One MinCard per slot, in the order card0, card1, and so on. Its count is the page size.
    /// </summary>
    protected IList<MinCard> _minCardList;
    /// <summary>
    /// Total ability per ID. SortList fills it when sorting by TOTIAL_ABILITY, and IsDataSame reads
    /// it to find equal values.
    /// </summary>
    protected Dictionary<string, int> _playerListSortAbility;

    /// <summary>
    /// Awakes the stage.
    /// </summary>
    public override void AwakeStage()
    {
        if (Content == null)
        {
            DebugEx.LogError("SelectCardPanel : Content is Not Find");
        }

        // The default sort is total ability with Increase false, and the default filter shows
        // every camp. The button labels set below show these defaults.
        _currectSort = new SortData(SelectSort.TOTIAL_ABILITY, false);
        _currectFilter = SelectFilter.ALL;
        _selectPlayerIDList = new List<string>();
        _blackPlayerIdList = new List<string>();
        _playerListSortAbility = new Dictionary<string, int>();

        _isChangeSortOrFilterType = false;

        _currectPage = 0;
        _maxPage = 0;

        // InitialPanel must run before the Update calls below, because they loop over
        // _minCardList.
        InitialPanel();
        
        UpdateSortBtn();
        UpdateFilterBtn();
        UpdateSelectBlack();
        UpdateNormalBlack();
    }

    /// <summary>
    /// Ends the stage.
    /// </summary>
    public override void EndStage()
    {
        // SetPlayerList keeps the caller's list rather than a copy, so clearing _playerList also
        // empties that list.
        if(_playerList != null)
            _playerList.Clear();

        if(_minCardList != null)
            _minCardList.Clear();

        if(_selectPlayerIDList != null)
            _selectPlayerIDList.Clear();

        if(_blackPlayerIdList != null)
            _blackPlayerIdList.Clear();
    }

    /// <summary>
    /// 初始化介面
    /// </summary>
    private void InitialPanel()
    {
        _minCardList = new List<MinCard>();
        // Looks up card0/card_position, card1/card_position and so on. It stops at the first
        // missing slot, or at a slot whose instantiated prefab yields no MinCard. With card0 to
        // card5 present, the panel ends up with six slots.
        while (true)
        {
            string cardPositionStr = "card" + _minCardList.Count;
            Transform cardPosition = Content.FindChild(cardPositionStr + "/" + "card_position");
            if (cardPosition != null)
            {
                cardPosition.gameObject.ExAddChildLowestOrder(CardPrefab, "CardInfo");
                MinCard minCard = cardPosition.GetCardComponent();
                if (minCard != null)
                {
                    _minCardList.Add(minCard);
                    // Each slot starts hidden until UpdatePlayerPanel fills it.
                    minCard.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    DebugEx.LogWarning("InitialPanel : Script <MinCard> is not find!!");
                    break;
                }
            }
            else
            {
                DebugEx.Log("一共 [ ", _minCardList.Count, " ] 個卡片介面");
                break;
            }
        }
    }

    /// <summary>
    /// 選擇玩家
    /// </summary>
    /// <param name="targetCard"></param>
    protected virtual void SelectPlayer(MinCard targetCard)
    {
        // There is no duplicate check here. OnSendClickCardMessage calls this only for IDs not yet
        // in the list.
        _selectPlayerIDList.Add(targetCard.PlayerID);
    }

    /// <summary>
    /// 取消選擇玩家
    /// </summary>
    /// <param name="targetCard"></param>
    protected virtual void CancelSelectPlayer(MinCard targetCard)
    {
        _selectPlayerIDList.Remove(targetCard.PlayerID);
    }

    /// <summary>
    /// 設定玩家列表
    /// </summary>
    /// <param name="players"></param>
    protected void SetPlayerList(IList<string> players, int targetPage = 0)
    {
        // _minCardList must hold at least one slot, because its count is the divisor. The page
        // count rounds up: 25 players on 10 slots gives 25/10+1 = 3 pages, 20 players gives 2, and
        // an empty list gives 0.
        _playerList = players;
        _maxPage = (_playerList.Count % _minCardList.Count == 0) ? (_playerList.Count / _minCardList.Count) : (_playerList.Count / _minCardList.Count) + 1;
        // Assigning through the property clamps targetPage into the new page range.
        CurrectPage = targetPage;

        _selectPage.TotalPage = _maxPage;
        UpdatePlayerPanel();
        UpdateSelectBlack();
        UpdateNormalBlack();
        UpdatePageInfo();
    }

    /// <summary>
    /// 更新玩家介面
    /// </summary>
    protected virtual void UpdatePlayerPanel()
    {
        // Index of the first player on the current page: page 1 with 10 slots starts at player 10.
        // Slots past the end of the list are hidden, so a last page holding 5 players shows only 5
        // slots.
        int playerNumber = CurrectPage * _minCardList.Count;
        for (int idx = 0; idx < _minCardList.Count; ++idx)
        {
            if (playerNumber < _playerList.Count)
            {
                string playerID = _playerList[playerNumber];
                ResetPlayer(_minCardList[idx], playerID);
                _minCardList[idx].gameObject.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                _minCardList[idx].gameObject.transform.parent.gameObject.SetActive(false);
            }
            ++playerNumber;
        }
    }

    /// <summary>
    /// 更新玩家是否有選中
    /// </summary>
    protected virtual void UpdateSelectBlack()
    {
        // Compares each card's PlayerID with the selection, so it must run after the cards for the
        // current page have been reset.
        for (int idx = 0; idx < _minCardList.Count; ++idx)
        {
            if (_selectPlayerIDList.Contains(_minCardList[idx].PlayerID))
            {
                _minCardList[idx].transform.parent.transform.SelectCard();
            }
            else
            {
                _minCardList[idx].transform.parent.transform.CancelSelectCard();
            }
        }
    }

    /// <summary>
    /// 更新黑幕檢查
    /// </summary>
    protected virtual void UpdateNormalBlack()
    {
        bool isMask = false;
        for (int idx = 0; idx < _minCardList.Count; ++idx)
        {
            isMask = _blackPlayerIdList.Contains(_minCardList[idx].PlayerID);
            _minCardList[idx].transform.parent.transform.MaskCard(isMask);
        }
    }

    /// <summary>
    /// 重置玩家介面資訊
    /// </summary>
    /// <param name="script"></param>
    /// <param name="playerID"></param>
    protected virtual void ResetPlayer(MinCard script, string playerID)
    {

    }

    /// <summary>
    /// player數量
    /// </summary>
    /// <returns></returns>
    protected int GetPlayerNumber()
    {
        // Counts the whole list, not just the current page. SetPlayerList must have run first.
        return _playerList.Count;
    }

    #region 點擊訊息

    /// <summary>
    /// 收到切換頁數的訊息
    /// </summary>
    private void OnSendPageChangedMessage()
    {
        // _selectPage counts pages from 1 while the panel counts from 0. The setter then clamps
        // the result.
        CurrectPage = (_selectPage.CurrentPage - 1);
        UpdatePlayerPanel();
        UpdateSelectBlack();
        UpdateNormalBlack();
    }

    /// <summary>
    /// 顯示排序
    /// </summary>
    public virtual void OnShowSortMenu()
    {
        // Opens the sort menu stage, passing this panel, the current SortData and a fixed
        // position.
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.SortCardPanel, this, _currectSort,
            new Vector3(480, 125, 0)));
    }

    /// <summary>
    /// 顯示篩選
    /// </summary>
    public void OnShowFilterMenu()
    {
        // Opens the filter menu stage, passing this panel and the current filter.
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.FilterCardPanel, this, _currectFilter));
    }

    /// <summary>
    /// SortCard
    /// </summary>
    public void OnSortCard()
    {
        // Rebuilds only when a setting really changed since the last apply. The flag is cleared
        // either way, so a second call does nothing.
        if (_isChangeSortOrFilterType)
        {
            UpdateSelectList(true);
            UpdateSortBtn();
        }
        _isChangeSortOrFilterType = false;
    }

    /// <summary>
    /// FilterCard
    /// </summary>
    public void OnFilterCard()
    {
        // Shares its flag with OnSortCard, so a pending sort change is also rebuilt here, but only
        // the filter label is refreshed.
        if (_isChangeSortOrFilterType)
        {
            UpdateSelectList(true);
            UpdateFilterBtn();
        }
        _isChangeSortOrFilterType = false;
    }

    /// <summary>
    /// 更新排序按鈕
    /// </summary>
    protected void UpdateSortBtn()
    {
        if (Info.SortBtn == null)
            return;

        // Labels come from SBSettings.String by fixed index. Sort types without a case here leave
        // the label empty.
        string type = string.Empty;
        switch (_currectSort.Type)
        {
            case SelectSort.CAMP: type = SBSettings.String[77].Msg; break;
            case SelectSort.TOTIAL_ABILITY: type = SBSettings.String[70].Msg; break;
            case SelectSort.STAR: type = SBSettings.String[78].Msg; break;
            case SelectSort.GET_TIME: type = SBSettings.String[79].Msg; break;
        }
        Info.SortBtn.transform.ExBindComponent<Text>("Text").text = type;
    }

    /// <summary>
    /// 更新過濾按鈕
    /// </summary>
    protected void UpdateFilterBtn()
    {
        if (Info.FilterBtn == null)
            return;

        // Filters without a case here leave the label empty.
        string type = string.Empty;
        switch (_currectFilter)
        {
            case SelectFilter.ALL: type = SBSettings.String[65].Msg; break;
            case SelectFilter.WEI: type = SBSettings.String[66].Msg; break;
            case SelectFilter.SHU: type = SBSettings.String[67].Msg; break;
            case SelectFilter.WU: type = SBSettings.String[68].Msg; break;
            case SelectFilter.OTHER: type = SBSettings.String[69].Msg; break;
            case SelectFilter.HAN: type = SBSettings.String[60].Msg; break;
        }
        Info.FilterBtn.transform.ExBindComponent<Text>("Text").text = type;
    }

    /// <summary>
    /// 更新頁數顯示
    /// </summary>
    protected virtual void UpdatePageInfo()
    {
        if (_selectPage == null)
            return;

        // Converts the 0-based page back to the selector's 1-based numbering.
        int crtPage = CurrectPage + 1;
        _selectPage.CurrentPage = crtPage;
    }

    /// <summary>
    /// 更新選擇清單
    /// </summary>
    /// <param name="isResetPage"></param>
    protected virtual void UpdateSelectList(bool isResetPage = false)
    {
        // Subclasses must override this. OnSortCard and OnFilterCard call it with isResetPage
        // true.
        DebugEx.LogError("[Error] the function UpdateSelectList must be override.");
    }
    #endregion
    #region 全域排序
    /// <summary>
    /// 排序player列表
    /// </summary>
    /// <param name="playerList"></param>
    protected virtual IList<string> SortList(IList<string> playerList, SortData sortData)
    {
        // A list with zero or one entry comes back unchanged, and _playerListSortAbility is left
        // as it was.
        if (playerList.Count <= 1)
            return playerList;

        switch (sortData.Type)
        {
            case SelectSort.TOTIAL_ABILITY:
                // Writes the sorted IDs back into playerList in place and refills the ability
                // cache. IDs must be unique, because Dictionary.Add throws on a repeated key.
                _playerListSortAbility.Clear();
                var list = SortCardMethod.SortTotalAbility(playerList, sortData.Increase);
                for (int idx = 0; idx < list.Count; ++idx)
                {
                    playerList[idx] = list[idx].ID;
                    _playerListSortAbility.Add(list[idx].ID, list[idx].TotalAbility);
                }
                break;

            case SelectSort.GET_TIME:
                // Keeps the incoming order for ascending and reverses it for descending. This
                // branch and the ones below need playerList to be a List<string>, because the as
                // cast yields null otherwise.
                if (!sortData.Increase)
                {
                    (playerList as List<string>).Reverse();
                }
                break;

            case SelectSort.ENHANCE_EXP:
            case SelectSort.CAMP:
            case SelectSort.STAR:
            case SelectSort.LEVEL:
            case SelectSort.EVOLUTION:
            case SelectSort.POTENTIAL:
            case SelectSort.TYPE:
                // This branch replaces the local reference with SortCardMethod's result, so
                // callers must use the returned list. Sort types with no case come back unchanged.
                playerList = SortCardMethod.SortForInt(playerList as List<string>, sortData.Type, sortData.Increase);
                break;

            case SelectSort.NAME:
                playerList = SortCardMethod.SortForString(playerList as List<string>, sortData.Type, sortData.Increase);
                break;
        }
        return playerList;
    }

    /// <summary>
    /// 子排序
    /// </summary>
    /// <param name="playerList"></param>
    /// <param name="subSort"></param>
    /// <param name="currentSubSortIdx"></param>
    /// <returns></returns>
    protected virtual IList<string> SubSortList(IList<string> playerList, IList<SortData> subSort, int currentSubSortIdx = 0)
    {
        // Breaks ties left by the previous sort. It finds runs of adjacent IDs that have equal
        // values for lastType, sorts each run by subSort[currentSubSortIdx], and recurses on that
        // run with the next sub-sort. idx_1 and idx_2 hold the start and end of the run being
        // scanned.
        int idx_1 = -1;
        int idx_2 = -1;

        // There is nothing to do without sub-sorts, or when the main sort is GET_TIME.
        if (subSort.Count == 0 || _currectSort.Type == SelectSort.GET_TIME)
            return playerList;

        Func<string, int> dataFunc;
        Func<string, string> dataFunc2;

        SelectSort lastType;
        // Ties are defined by the main sort at depth 0, and otherwise by the sub-sort used one
        // level up.
        if (currentSubSortIdx == 0)
        {
            lastType = _currectSort.Type;
        }
        else
        {
            lastType = subSort[currentSubSortIdx - 1].Type;
        }

        // A sub-sort on the same key as the main sort cannot split ties, so the next one is used,
        // or the list is returned if none remain. lastType keeps the value chosen above.
        if (subSort[currentSubSortIdx].Type == _currectSort.Type)
        {
            if (currentSubSortIdx < subSort.Count - 1)
            {
                ++currentSubSortIdx;
            }
            else
            {
                return playerList;
            }
        }

        switch (lastType)
        {
            case SelectSort.CAMP:
            case SelectSort.STAR:
            case SelectSort.LEVEL:
            case SelectSort.EVOLUTION:
            case SelectSort.POTENTIAL:
            case SelectSort.TYPE:
            case SelectSort.ENHANCE_EXP:
                dataFunc = SortCardMethod.GetData(lastType);
                dataFunc2 = null;
                break;

            case SelectSort.NAME:
                dataFunc = null;
                dataFunc2 = Common.Players.PlayerDB.GetName;
                break;

            default:
                dataFunc = null;
                dataFunc2 = null;
                break;
        }

        // A key with no accessor gives no way to compare, so the list is left as is. The exception
        // is total ability, which instead reads _playerListSortAbility; that cache must already
        // hold every ID here.
        if (dataFunc == null && dataFunc2 == null && ( lastType != SelectSort.TOTIAL_ABILITY))
        {
            return playerList;
        }

        bool isSame = false;
        // Trace with keys 5,5,3,3,3,1. idx 1 opens a run at 0; idx 2 ends it at 1 and sorts
        // positions 0..1. idx 3 opens a run at 2; idx 5 ends it at 4 and sorts 2..4. A run that
        // reaches the last entry is closed by the idx == Count - 1 checks.
        for (int idx = 1; idx < playerList.Count; ++idx)
        {
            isSame = IsDataSame(playerList[idx - 1], playerList[idx], lastType, dataFunc, dataFunc2);
            if ((isSame == true) && (idx_1 == -1))
            {
                idx_1 = idx - 1;

                if (idx == playerList.Count - 1)
                    idx_2 = idx;
            }
            else if (isSame == false)
            {
                idx_2 = idx - 1;
            }
            else if (idx == playerList.Count - 1)
            {
                idx_2 = idx;
            }

            // The idx_1 < idx_2 test also rejects an idx_2 left over from an earlier unequal pair
            // while a new run is still open.
            if (idx_1 != -1 && idx_2 != -1 && idx_1 < idx_2)
            {
                IList<string> newPlayerList = new List<string>();
                for (int j = idx_1; j <= idx_2; ++j)
                {
                    newPlayerList.Add(playerList[j]);
                }

                newPlayerList = SortList(newPlayerList, subSort[currentSubSortIdx]);

                // Recursion goes one sub-sort deeper for this run only.
                if (currentSubSortIdx < subSort.Count - 1)
                    newPlayerList = SubSortList(newPlayerList, subSort, currentSubSortIdx + 1);

                // Copies the sorted run back into the same positions, so the order outside the run
                // is untouched.
                for (int j = idx_1; j <= idx_2; ++j)
                {
                    playerList[j] = newPlayerList[j - idx_1];
                }

                idx_1 = -1;
                idx_2 = -1;
            }
        }

        return playerList;
    }

    /// <summary>
    /// 判斷兩個資料是否相同
    /// </summary>
    /// <param name="id_1"></param>
    /// <param name="id_2"></param>
    /// <param name="type"></param>
    /// <param name="getIntData"></param>
    /// <param name="getStringData"></param>
    private bool IsDataSame(string id_1, string id_2, SelectSort type, Func<string, int> getIntData = null,
        Func<string, string> getStringData = null)
    {
        int int_1 = 0;
        int int_2 = 0;
        string str_1 = string.Empty;
        string str_2 = string.Empty;

        // Total ability compares cached values and throws if an ID was never cached. Otherwise the
        // int accessor is used when given, and else the string accessor, which must then be
        // non-null.
        if (type == SelectSort.TOTIAL_ABILITY)
        {
            int_1 = _playerListSortAbility[id_1];
            int_2 = _playerListSortAbility[id_2];
            return (int_1 == int_2);
        }
        else if (getIntData != null)
        {
            int_1 = getIntData(id_1);
            int_2 = getIntData(id_2);
            return (int_1 == int_2);
        }
        else
        {
            str_1 = getStringData(id_1);
            str_2 = getStringData(id_2);
            return (str_1 == str_2);
        }
    }
    #endregion
    #region 全域過濾陣營
    /// <summary>
    /// 過濾 player
    /// </summary>
    /// <param name="playerList"></param>
    /// <returns></returns>
    protected virtual IList<string> FilterList(IList<string> playerList)
    {
        // Narrows the list to the current camp filter through FilterCardMethod. Callers must use
        // the returned list.
        playerList = FilterCardMethod.FilterCamp(playerList, _currectFilter);
        return playerList;
    }

    #endregion
    #region 卡片過濾資訊
    /// <summary>
    /// 過濾
    /// </summary>
    /// <param name="filterType"></param>
    public void OnFilter(SelectFilter filterType)
    {
        // Only a real change marks the list for rebuilding by OnFilterCard or OnSortCard.
        if (_currectFilter != filterType)
        {
            _currectFilter = filterType;
            _isChangeSortOrFilterType = true;
        }
    }

    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="sortType"></param>
    public void OnSort(SelectSort sortType)
    {
        if (_currectSort.Type != sortType)
        {
            _currectSort.Type = sortType;
            // Choosing a new sort type resets its direction: ascending for CAMP and descending for
            // every other type. Choosing the current type again changes nothing.
            if (_currectSort.Type == SelectSort.CAMP)
                _currectSort.Increase = true;
            else
                _currectSort.Increase = false;
            _isChangeSortOrFilterType = true;
        }
    }

    /// <summary>
    /// 改變排序的升降序
    /// </summary>
    /// <param name="isIncrease"></param>
    public void OnChangeIncrease(bool isIncrease)
    {
        // Changes direction only when it differs, so the rebuild flag reflects real changes only.
        if (_currectSort.Increase != isIncrease)
        {
            _currectSort.Increase = isIncrease;
            _isChangeSortOrFilterType = true;
        }
    }
    #endregion

    #region Message

    /// <summary>
    /// 獲得點到卡片的訊息
    /// </summary>
    /// <param name="param"></param>
    public virtual void OnSendClickCardMessage(object[] param)
    {
        // param[0] must be the clicked MinCard. The click toggles its ID in the selection, then
        // only the select marks are redrawn.
        MinCard script = (MinCard)param[0];
        if (!_selectPlayerIDList.Contains(script.PlayerID))
        {
            SelectPlayer(script);
        }
        else
        {
            CancelSelectPlayer(script);
        }
        UpdateSelectBlack();
    }

    /// <summary>
    /// 收到長按card的訊息
    /// </summary>
    /// <param name="param"></param>
    public virtual void OnSendLongPressCardMessage(object[] param)
    {
        MinCard script = (MinCard)param[0];
        // Opens the large card view on the pressed ID and passes the whole current list, not just
        // the current page.
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(_playerList, script.PlayerID, Datas.PlayerData.AllPlayers, true));
    }
    #endregion

}
