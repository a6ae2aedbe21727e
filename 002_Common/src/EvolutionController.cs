/*
 * Runs the card evolution screen in two steps: the player picks a card to evolve (the eater), then
 * a card to sacrifice (the duck). _currectStatus decides which candidate list UpdateSelectList
 * builds and what a tapped card does. Once both cards are set, the screen shows the success rate,
 * the potential-upgrade rate, the stored guarantee value and the cost, and the gold glove can be
 * switched on. OnEvolution turns warnings into bit flags, and ShowConfirmMessage shows them as a
 * chain of dialogs. Evolution then sends RID120 and applies the server's result to the local
 * player data and the UI.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Engine.Message;
using UnityEngine;
using UnityEngine.UI;
using Engine.Stage;
using Engine.Resource;
using System;
using Engine.Net;
using Common.Data;
using Common.Players;
using Common.Players.Enums;
using Engine;
using Guide;

public class EvolutionController : SelectCardPanel
{
    /// <summary>
    /// Which selection step the screen is in: Eater while the card to evolve is being picked, Duck
    /// while the sacrifice is being picked.
    /// </summary>
    public enum EvolutionStatus
    {
        Eater,
        Duck
    }
    #region 轉生額外物件
    [HeavyDutyInspector.Comment("轉生Top", HeavyDutyInspector.CommentType.Info)]
    public BaseStage EvolutionTop;
    [HeavyDutyInspector.Comment("轉生鈕", HeavyDutyInspector.CommentType.Info)]
    public SpendResourceButton EvolutionBtn;
    [HeavyDutyInspector.Comment("金手套數量", HeavyDutyInspector.CommentType.Info)]
    public Text GoldGloveNum;
    [HeavyDutyInspector.Comment("使用金手套鈕", HeavyDutyInspector.CommentType.Info)]
    public GrayButtonWithChildren UseGoldGloveBtn;
    [HeavyDutyInspector.Comment("購買金手套鈕", HeavyDutyInspector.CommentType.Info)]
    public GrayButtonWithChildren BuyGoldGloveBtn;
    [HeavyDutyInspector.Comment("使用金手套顯示介面", HeavyDutyInspector.CommentType.Info)]
    public GameObject UseGoldGlovePanel;
    [HeavyDutyInspector.Comment("保底物件", HeavyDutyInspector.CommentType.Info)]
    public EvolutionBaseObj EvBaseObj;
    [HeavyDutyInspector.Comment("篩選\"全部(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowAll;
    [HeavyDutyInspector.Comment("篩選\"魏國(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowWei;
    [HeavyDutyInspector.Comment("篩選\"蜀國(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowShu;
    [HeavyDutyInspector.Comment("篩選\"吳國(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowWu;
    [HeavyDutyInspector.Comment("篩選\"他國(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowOther;
    [HeavyDutyInspector.Comment("篩選\"漢國(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowHan;

    #endregion

    public SmallCard EaterCard { get; private set; }
    public SmallCard DuckCard { get; private set; }
    /// <summary>
    /// Tie-break sorts applied in order after _currectSort: evolution first, then name.
    /// </summary>
    protected IList<SortData> _subSortPriority { get; private set; }
    private EvolutionStatus _currectStatus;
    /// <summary>
    /// Set from the first ShowStage parameter and cleared in HideStage; EvolutionTop reads it to
    /// decide whether back returns to the enhancement screen.
    /// </summary>
    public string PreviousSelectCardID { get; private set; } // 上一頁的卡片ID
    /// <summary>
    /// When true, both candidate lists only offer cards that share a CardId with another card, so
    /// the sacrifice is a copy of the eater.
    /// </summary>
    private bool _isSameName;
    /// <summary>
    /// Backing value for the gold glove; Evolution sends it as 1 or 0, and on a failed evolution
    /// the duck is only removed when it is false.
    /// </summary>
    private bool _isPrevent;

    /// <summary>
    /// Turning the glove on while the rate is already 100 or more first asks for confirmation, and
    /// the flag changes only on ENTER; declining leaves it as it was. Turning it on reads both
    /// cards, so callers only set true once an eater and a duck are selected. Turning it off
    /// applies at once.
    /// </summary>
    private bool IsPrevent 
    { 
        get { return _isPrevent; }
        set
        {
            if (value)
            {
                int rate = GetEvolutionRate(EaterCard.PlayerInfo, DuckCard.PlayerInfo);
                if (rate >= 100)
                {
                    Common.Settings.Tables.StringTable.Row txt = SBSettings.String[16232];

                    MessageData data = new MessageData(MID.MessageYesNo, txt.Msg);
                    data.AddCallback(MessageEventType.ENTER, x =>
                    {
                        OnUseGoldGlove(value);
                    });

                    MessageManager.AddMessage(data);
                    return;
                }
            }

            OnUseGoldGlove(value);            
        }
    }
    /// <summary>
    /// Remembered list pages for each step, so UpdateSelectList can return to them after the list
    /// is rebuilt.
    /// </summary>
    private int _lastEaterPage;
    private int _lastFoodPage;

    /// <summary>
    /// Applies the glove state: the glove panel is shown and the use button is disabled while the
    /// glove is on.
    /// </summary>
    private void OnUseGoldGlove(bool value)
    {
        _isPrevent = value;
        UseGoldGlovePanel.SetActive(_isPrevent);
        UseGoldGloveBtn.EnableButton = !_isPrevent;
    }

    public override void AwakeStage()
    {
        // _selectPage is assigned before base.AwakeStage runs.
        _selectPage = GameObject.Find("Canvas/EvolutionController/PageBtn").GetComponent<CommonPageSelector>();
        base.AwakeStage();

        if (EvolutionBtn == null)
        {
            DebugEx.LogError("EvolutionController : EvolutionBtn is Not Find");
        }

        if (ShowAll == null)
        {
            DebugEx.LogError("EvolutionController : ShowAll is Not Find");
        }
        if (ShowWei == null)
        {
            DebugEx.LogError("EvolutionController : ShowWei is Not Find");
        }
        if (ShowShu == null)
        {
            DebugEx.LogError("EvolutionController : ShowShu is Not Find");
        }
        if (ShowWu == null)
        {
            DebugEx.LogError("EvolutionController : ShowWu is Not Find");
        }
        if (ShowOther == null)
        {
            DebugEx.LogError("EvolutionController : ShowOther is Not Find");
        }
        if (ShowHan == null)
        {
            DebugEx.LogError("EvolutionController : ShowHan is Not Find");
        }

        // The card views are looked up by path; their parent.parent (card0) is the container that
        // is shown and hidden as cards are picked and cleared.
        EaterCard = transform.ExBindComponent<SmallCard>("EvEater/card0/card_position/CardInfo");
        DuckCard = transform.ExBindComponent<SmallCard>("EvDuck/card0/card_position/CardInfo");
        // Both cards are still empty here, so setting false goes straight to OnUseGoldGlove
        // without computing a rate.
        IsPrevent = false;
        _isSameName = false;
        // The sort settings must exist before SwitchEvolutionStatus, because that call builds and
        // sorts the first list.
        SetSubSortPriority();
        SwitchEvolutionStatus(EvolutionStatus.Eater);
        StageManager.BindStage(SID.EvolutionTop, EvolutionTop);
        // Keeps the glove count and glove state current when the glove count changes; EndStage
        // removes this callback.
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.GOLD_GLOVE, UpdateGoldGlove);
        UpdateGoldGlove();
        EvBaseObj.Initial();
        // The stage starts hidden; ShowStage activates it.
        gameObject.SetActive(false);
    }

    private void SetSubSortPriority()
    {
        _currectSort = new SortData(SelectSort.STAR, false);
        _subSortPriority = new List<SortData>
        {
            new SortData(SelectSort.EVOLUTION, false),
            new SortData(SelectSort.NAME, false)
        };
    }
    
    /// <summary>
    /// A string in the first parameter is taken as a player id: that card is preselected as the
    /// eater and the screen jumps straight to the sacrifice step.
    /// </summary>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {    
        if (param != null && param[0] != null && param[0].GetType().Equals(typeof(string)))
        {
            PlayerDB player = Datas.PlayerData.GetPlayerByPlayerId((string)param[0]);

            PreviousSelectCardID = (string) param[0];      

            if (player != null)
            {
                SelectEater(player);
                SwitchEvolutionStatus(EvolutionStatus.Duck);
                UpdateEvolutionInfo();
            }
        }

        _lastEaterPage = 0;
        _lastFoodPage = 0;

        // The evolution button stays disabled until SelectDuck enables it.
        EvolutionBtn.interactable = false;

        transform.ExSetHighestOrder();
        gameObject.SetActive(true);
        
        

        MainControl.LogScreen(SID.EvolutionController.ToString());

        yield break;
    }
    public override void EndStage()
    {
        base.EndStage();
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.GOLD_GLOVE, UpdateGoldGlove);
    }
    /// <summary>
    /// The stage is destroyed rather than kept, together with its top bar.
    /// </summary>
    public override IEnumerator HideStage()
    {
        PreviousSelectCardID = string.Empty;
        StageManager.DestoryStage(SID.EvolutionTop);
        StageManager.DestoryStage(SID.EvolutionController);
        yield break;
    }
    #region 轉生功能
    /// <summary>
    /// Refreshes the glove count and buttons. When both cards are set, the glove is switched on if
    /// any are owned and off if none are, so buying gloves during selection turns the glove on
    /// (with the 100% dialog through IsPrevent).
    /// </summary>
    public void UpdateGoldGlove(object[] param = null)
    {
        if (GoldGloveNum != null)
        {
            GoldGloveNum.text = "x " + Datas.UserData.GradeupPearl;
        }

        UpdateGoldGloveBtnState();

        if (EaterCard.PlayerInfo == null || DuckCard.PlayerInfo == null)
        {
            return;
        }

        IsPrevent = Datas.UserData.GradeupPearl > 0;
    }

    /// <summary>
    /// The use button is shown only when a duck is selected and at least one glove is owned; in
    /// every other case the buy button is shown.
    /// </summary>
    public void UpdateGoldGloveBtnState()
    {
        if (DuckCard.PlayerInfo != null && Datas.UserData.GradeupPearl > 0)
        {
            BuyGoldGloveBtn.gameObject.SetActive(false);
            UseGoldGloveBtn.gameObject.SetActive(true);
        }
        else
        {
            BuyGoldGloveBtn.gameObject.SetActive(true);
            UseGoldGloveBtn.gameObject.SetActive(false);
        }
    }

    public void OnUseGradeupPearl()
    {
        IsPrevent = true;
    }

    public void OnCancelGlove()
    {
        IsPrevent = false;
    }

    public void OnBuyGradeupPearl()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.GOLD_GLOVE));
    }

    #endregion
    #region 轉生篩選
    /// <summary>
    /// Changing the step rebuilds the list with the current filter.
    /// </summary>
    private void SwitchEvolutionStatus(EvolutionStatus status)
    {
        _currectStatus = status;
        SwitchEvolutionFilter(_currectFilter);
    }

    private void SwitchEvolutionFilter(SelectFilter filter)
    {
        _currectFilter = filter;
        UpdateSelectList();
        UpdateFilterBtnStatus();
    }

    /// <summary>
    /// The UI passes the filter as an int, which is cast directly to SelectFilter.
    /// </summary>
    public void OnSwitchEvolutionFilter(int filter)
    {
        SwitchEvolutionFilter((SelectFilter)filter);
    }

    /// <summary>
    /// All markers are hidden first and only the one for the current filter is shown; a filter
    /// value not listed here leaves all of them hidden.
    /// </summary>
    private void UpdateFilterBtnStatus()
    {
        ShowAll.SetActive(false);
        ShowWei.SetActive(false);
        ShowShu.SetActive(false);
        ShowWu.SetActive(false);
        ShowOther.SetActive(false);
        ShowHan.SetActive(false);

        switch (_currectFilter)
        {
            case SelectFilter.WEI:
                ShowWei.SetActive(true);
                break;
            case SelectFilter.SHU:
                ShowShu.SetActive(true);
                break;
            case SelectFilter.WU:
                ShowWu.SetActive(true);
                break;
            case SelectFilter.OTHER:
                ShowOther.SetActive(true);
                break;
            case SelectFilter.HAN:
                ShowHan.SetActive(true);
                break;
            case SelectFilter.ALL:
                ShowAll.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Eater candidates are cards at the maximum level for their Born whose Born is still below the
    /// evolution cap for their QualityId. In same-name mode only fielders and pitchers count; they
    /// are grouped by CardId, and only groups with two or more copies are used. For example, three
    /// copies of one CardId with one at its cap lists that one card, while a single copy at its cap
    /// is not listed.
    /// </summary>
    private IList<string> GetEaterList(SelectFilter filter)
    {
        var playerIds = Datas.PlayerData.AllPlayers.Keys;           
        IList<string> filterdPlayers = new List<string>();

        if (_isSameName)
        {
            // CardId mapped to the ids of every owned fielder or pitcher with that CardId.
            IDictionary<int, List<string>> nameDic = new Dictionary<int, List<string>>();

            for (var i = 0; i < playerIds.Length; i++)
            {
                PlayerDB player = new PlayerDB(playerIds[i], Datas.PlayerData.AllPlayers[playerIds[i]]);

                if (player.Type == PlayerType.FIELDER || player.Type == PlayerType.PITCHER)
                {
                    if (nameDic.ContainsKey(player.CardId))
                    {
                        nameDic[player.CardId].Add(player.PlayerId);
                    }
                    else
                    {
                        nameDic.Add(player.CardId, new List<string> { player.PlayerId });
                    }
                }
            }

            foreach (KeyValuePair<int, List<string>> values in nameDic)
            {
                if (values.Value.Count > 1)
                {
                    for (var i = 0; i < values.Value.Count; i++)
                    {
                        PlayerDB player = Datas.PlayerData.GetPlayerByPlayerId(values.Value[i]);
                        if (player.Level >= SBSettings.Const.GetMaxBornLevel(player.Born) && player.Born<SBSettings.Const.GetEvolutionMaxBornLv(player.QualityId))
                        {
                            filterdPlayers.Add(values.Value[i]);
                        }
                    } 
                }
            }
        }
        else
        {
            // In normal mode, DUCK type cards can also be evolved.
            for (var i = 0; i < playerIds.Length; i++)
            {
                PlayerDB player = new PlayerDB(playerIds[i], Datas.PlayerData.AllPlayers[playerIds[i]]);

                if (player.Type == PlayerType.FIELDER || player.Type == PlayerType.PITCHER || player.Type == PlayerType.DUCK)
                {
                    if (player.Level >= SBSettings.Const.GetMaxBornLevel(player.Born) && player.Born<SBSettings.Const.GetEvolutionMaxBornLv(player.QualityId))
                    {
                        filterdPlayers.Add(player.PlayerId);
                    }
                }
            }
        }
        return filterdPlayers;
    }

    

    /// <summary>
    /// Duck candidates exclude the eater itself, cards with a lower QualityId than the eater, and
    /// cards for which IsStart is true. Same-name mode keeps only the eater's CardId; otherwise
    /// DUCK type cards are also allowed. An eater must already be selected, because its id and info
    /// are read for every entry.
    /// </summary>
    private IList<string> GetDuckList(SelectFilter filter)
    {
        var playerIds = Datas.PlayerData.AllPlayers.Keys;
        IList<string> filterdPlayers = new List<string>();
        for (var i = 0; i < playerIds.Length; i++)
        {
            if (EaterCard.PlayerID.Equals(playerIds[i]))
            {
                continue;
            }
            PlayerDB player = new PlayerDB(playerIds[i], Datas.PlayerData.AllPlayers[playerIds[i]]);

            if (player.QualityId < EaterCard.PlayerInfo.QualityId)
            {
                continue;
            }
            if (Datas.PlayerData.IsStart(player.PlayerId))
            {
                continue;
            }
            if (_isSameName)
            {
                if (EaterCard.PlayerInfo.CardId == player.CardId)
                {
                    filterdPlayers.Add(player.PlayerId);
                }
            }
            else
            {
                if (EaterCard.PlayerInfo.CardId == player.CardId || player.Type == PlayerType.DUCK)
                {
                    filterdPlayers.Add(player.PlayerId);
                }
            }
           
        }
        return filterdPlayers;
    }

    
    /// <summary>
    /// In the eater step, the current page is saved and the sacrifice page is reset to 0, because a
    /// new eater yields a different sacrifice list; the screen then moves to the sacrifice step. In
    /// the sacrifice step, only the page is saved before the duck is set.
    /// </summary>
    protected override void SelectPlayer(MinCard targetCard)
    {
        switch (_currectStatus)
        {
            case EvolutionStatus.Eater:
                _lastEaterPage = CurrectPage;
                _lastFoodPage = 0;
                SelectEater(Datas.PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
                SwitchEvolutionStatus(EvolutionStatus.Duck);
                break;
            case EvolutionStatus.Duck:
                _lastFoodPage = CurrectPage;
                SelectDuck(Datas.PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
                break;
        }

        UpdateEvolutionInfo();
    }

    /// <summary>
    /// Any deselect clears the duck, whichever card was tapped.
    /// </summary>
    protected override void CancelSelectPlayer(MinCard targetCard)
    {
        CancelDuck();
        UpdateEvolutionInfo();
    }

    /// <summary>
    /// Fills a list entry from the stored player and marks its starter position.
    /// </summary>
    protected override void ResetPlayer(MinCard script, string playerID)
    {
        SmallCard card = (SmallCard)script;
        PlayerDB player = Datas.PlayerData.GetPlayerByPlayerId(playerID);
        card.ResetCard(player);
        card.SetStarterMask(player.StarterPost);
    }

    #endregion

    /// <summary>
    /// Builds the visible list: candidates for the current step, then FilterList, the primary sort,
    /// the tie-break sorts, and finally the page saved for this step.
    /// </summary>
    protected override void UpdateSelectList(bool isResetPage = false)
    {
        IList<string> filterPlayers = new List<string>();
        switch (_currectStatus)
        {
            case EvolutionStatus.Eater:
                filterPlayers = GetEaterList(_currectFilter);
                break;
            case EvolutionStatus.Duck:
                filterPlayers = GetDuckList(_currectFilter);
                break;
        }

        filterPlayers = FilterList(filterPlayers);
        filterPlayers = SortList(filterPlayers, _currectSort);
        filterPlayers = SubSortList(filterPlayers, _subSortPriority, 0);
        SetPlayerList(filterPlayers, _currectStatus == EvolutionStatus.Eater ? _lastEaterPage : _lastFoodPage);
    }


    /// <summary>
    /// The duck list depends on the eater, so both cards are cleared and the screen returns to the
    /// eater step.
    /// </summary>
    public void OnCancelEater()
    {
        CancelEater();
        CancelDuck();
        SwitchEvolutionStatus(EvolutionStatus.Eater);
        UpdateEvolutionInfo();
    }

    /// <summary>
    /// Rebuilds the list for the current step with the new same-name setting.
    /// </summary>
    public void OnFiliterSameName(bool isSameName)
    {
        _isSameName = isSameName;
        UpdateSelectList();
    }

    /// <summary>
    /// Opens the large card view with a single-entry list for the eater.
    /// </summary>
    public void OnLongPressEater()
    {
        if (EaterCard.Info == null)
        {
            return;
        }

        IList<PlayerBase> players = new List<PlayerBase> { EaterCard.Info };

        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(players, players[0]));
    }

    public void OnCancelDuck()
    {
        CancelDuck();
        SwitchEvolutionStatus(EvolutionStatus.Duck);
        UpdateEvolutionInfo();
    }

    public void OnLongPressDuck()
    {
        if (DuckCard.Info == null)
        {
            return;
        }

        IList<PlayerBase> players = new List<PlayerBase> { DuckCard.Info };

        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(players, players[0]));
    }

    #region 轉生流程(設定素材)
    /// <summary>
    /// Shows the eater slot and passes the eater's stored EvolutionBase to the guarantee display.
    /// </summary>
    protected void SelectEater(PlayerDB player)
    {
        EaterCard.ResetCard(player);
        EaterCard.transform.parent.parent.gameObject.SetActive(true); // UI
        EvBaseObj.OnSelectEater(player.EvolutionBase);
    }

    protected void CancelEater()
    {
        EaterCard.Clear();
        EaterCard.transform.parent.parent.gameObject.SetActive(false);
        EvBaseObj.OnCancelEater();
    }

    /// <summary>
    /// Cards for which IsStart is true are rejected here too. _selectPlayerIDList keeps only the
    /// duck, so the list marks one selection. The guarantee display receives the rate, the
    /// potential-upgrade rate, the eater's current base and the base a failure would add.
    /// </summary>
    protected void SelectDuck(PlayerDB player)
    {
        if (Datas.PlayerData.IsStart(player.PlayerId))
        {
            return;
        }

        _selectPlayerIDList.Clear();
        _selectPlayerIDList.Add(player.PlayerId);
        DuckCard.ResetCard(player);
        DuckCard.transform.parent.parent.gameObject.SetActive(true); // UI
        int rate = GetEvolutionRate(EaterCard.PlayerInfo, DuckCard.PlayerInfo);
        EvBaseObj.OnSelectDuck(rate, GetPotentialUpgradeRate(EaterCard.PlayerInfo, DuckCard.PlayerInfo), ((PlayerDB)EaterCard.PlayerInfo).EvolutionBase, GetEvBase(rate));
        EvolutionBtn.interactable = true;
    }

    /// <summary>
    /// Clearing the duck also switches the glove off; with false the IsPrevent setter applies it
    /// without a dialog.
    /// </summary>
    protected void CancelDuck()
    {
        _selectPlayerIDList.Clear();
        DuckCard.Clear();
        DuckCard.transform.parent.parent.gameObject.SetActive(false);
        EvBaseObj.OnCancelDuck();
        IsPrevent = false;
        EvolutionBtn.interactable = false;
    }

    /// <summary>
    /// The cost depends only on the eater's Born and is 0 until both cards are set.
    /// </summary>
    protected void UpdateEvolutionInfo()
    {
        UpdateGoldGloveBtnState();

        if (EaterCard.PlayerInfo != null && DuckCard.PlayerInfo != null)
        {
            PlayerDB eater = (PlayerDB)EaterCard.PlayerInfo;
            PlayerDB duck = (PlayerDB)DuckCard.PlayerInfo;

            EvolutionBtn.SetCost(SBSettings.Const.GetEvolutionCost(EaterCard.PlayerInfo.Born));
        }
        else
        {
            EvolutionBtn.SetCost(0);
        }
    }

    /// <summary>
    /// Checks run in order: eater at its level cap, eater below its Born cap for its quality, and
    /// user level at least the opening level for the next Born. Each failure shows a message and
    /// stops. The remaining checks become warning flags; for example, a higher-quality duck with
    /// Born 3 gives QUALITY_UP | DUCK_NEED_FIRST_GRADE = 3.
    /// </summary>
    public void OnEvolution()
    {
        if (EaterCard.Info.Level < SBSettings.Const.GetMaxBornLevel(EaterCard.Info.Born))
        {
            MessageManager.AddMessage(MID.MessageYes, SBSettings.String[16030].Msg);
            return;
        }

        if (EaterCard.Info.Born >= SBSettings.Const.GetEvolutionMaxBornLv(EaterCard.Info.QualityId))
        {
            MessageManager.AddMessage(MID.MessageYes, SBSettings.String[16029].Msg);
            return;
        }

        // The opening level is looked up for the Born the card would reach, which is its current
        // Born plus one.
        int openLv = SBSettings.Const.GetEvolutionOpenLv(EaterCard.PlayerInfo.Born + 1);

        if (Datas.UserData.Level < openLv)
        {
            MessageManager.AddMessage(MID.MessageYes, string.Format(SBSettings.String[16041].Msg, openLv, EaterCard.PlayerInfo.Born + 1));
            return;
        }

        int flag = 0;

        // 祭品星數較高
        if (DuckCard.Info.QualityId > EaterCard.Info.QualityId)
        {
            flag |= (int)Flag.QUALITY_UP;
        }

        // Any duck above Born 1 sets this warning.
        if (DuckCard.Info.Born > 1)
        {
            flag |= (int)Flag.DUCK_NEED_FIRST_GRADE;
        }

        int rate = GetEvolutionRate(EaterCard.PlayerInfo, DuckCard.PlayerInfo);

        // 卡片星數3星以上，金手套關閉 + 機率沒跑到100% + 沒有選擇略過轉生二次確認訊息
        if (EaterCard.Info.Star >= 3 && !IsPrevent && rate < 100 && !Datas.LoginData.IsSkipGloveConfirm)
        {
            flag |= (int)Flag.CONFIRM_GLOVE;
        }

        // 使用金手套 + 機率跑到100%
        if(rate >= 100 && IsPrevent)
        {
            flag |= (int)Flag.CONFIRM_GLOVE2;
        }

        ShowConfirmMessage(flag);
    }

    /// <summary>
    /// One bit per warning, so several warnings fit in one int; ShowConfirmMessage handles them
    /// from the lowest bit to the highest.
    /// </summary>
    private enum Flag
    {
        QUALITY_UP = 1 << 0,
        DUCK_NEED_FIRST_GRADE = 1 << 1,
        CONFIRM_GLOVE = 1 << 2,
        CONFIRM_GLOVE2 = 1 << 3
    };

    /// <summary>
    /// Clears the lowest set bit, shows its dialog, and on ENTER calls itself with the remaining
    /// bits; at 0 it starts Evolution. Declining any dialog ends the chain without evolving. For
    /// example, flag 5 shows the quality dialog, then the glove dialog (flag 4), then evolves. Each
    /// lambda captures flag after the bit has been removed.
    /// </summary>
    private void ShowConfirmMessage(int flag)
    {
        // 完全沒有須要回報的flag，直接轉蛋
        if (flag == 0)
        {
            CoroutineEx.StartCoroutine(Evolution());
            return;
        }

        if ((flag & (int)Flag.QUALITY_UP) > 0)
        {
            flag ^= (int)Flag.QUALITY_UP;

            MessageData data = new MessageData(MID.MessageYesNo, SBSettings.String[16147].Msg);
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                ShowConfirmMessage(flag);
            });

            MessageManager.AddMessage(data);
        }
        else if ((flag & (int)Flag.DUCK_NEED_FIRST_GRADE) > 0)
        {
            flag ^= (int)Flag.DUCK_NEED_FIRST_GRADE;

            MessageData data = new MessageData(MID.MessageYesNo, SBSettings.String[16195].Msg);
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                ShowConfirmMessage(flag);
            });

            MessageManager.AddMessage(data);
        }
        else if ((flag & (int)Flag.CONFIRM_GLOVE) > 0)
        {
            flag ^= (int)Flag.CONFIRM_GLOVE;

            // The rate is recomputed when the dialog is shown and formatted into the message.
            int rate = GetEvolutionRate(EaterCard.PlayerInfo, DuckCard.PlayerInfo);
            string msg = string.Format(SBSettings.String[16098].Msg, rate);

            MessageData data = new MessageData(MID.MessageConfirmGlove, msg);
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                ShowConfirmMessage(flag);
            });

            MessageManager.AddMessage(data);
        }
        else if ((flag & (int)Flag.CONFIRM_GLOVE2) > 0)
        {
            flag ^= (int)Flag.CONFIRM_GLOVE2;

            string msg = SBSettings.String[16232].Msg;

            MessageData data = new MessageData(MID.MessageYesNo, msg);
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                ShowConfirmMessage(flag);
            });

            MessageManager.AddMessage(data);
        }
    }

    /// <summary>
    /// Sends the eater id, the duck id and the glove flag. On status 0, r[0] is the evolution
    /// result and r[1] the potential result. On success the eater's local data is advanced and the
    /// duck is removed; on failure the guarantee value grows and the duck is removed only without
    /// the glove. Either way, the resources from "change" are applied and the screen stays on the
    /// sacrifice step for the same eater.
    /// </summary>
    public IEnumerator Evolution()
    {
        DebugEx.Log("SendRID120 : 進化");

        if (EaterCard.PlayerID.ExIsNullOrEmpty() || DuckCard.PlayerID.ExIsNullOrEmpty())
        {
            DebugEx.LogError("PlayerId is Null");
            yield break;
        }

        RID120Request req = new RID120Request(EaterCard.PlayerID, DuckCard.PlayerID, _isPrevent ? 1 : 0);
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid120 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid120回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            bool isEvolution = req.Result["r"][0].IntValue == 1 ? true : false;
            bool isPotentialUpgrade = req.Result["r"][1].IntValue == 1 ? true : false;

            DebugEx.Log(string.Format("轉生成功:{0}", isEvolution));
            DebugEx.Log(string.Format("提升成長:{0}", isPotentialUpgrade));

            if (isEvolution == true)
            {
                AudioManagerEx.Play(AudioID.Enhance);
                // The effect plays on the eater's container for both outcomes.
                StartCoroutine(CommonAnimation.ShowEffectSuccess(EaterCard.transform.parent.parent.gameObject, 2));
                EvolutionSuccess((PlayerDB)EaterCard.PlayerInfo, isPotentialUpgrade);
                Datas.PlayerData.UpdateCardInfo(EaterCard.Info.PlayerId);
                Datas.PlayerData.RemovePlayer(DuckCard.PlayerID);
                CancelDuck();
            }
            else
            {
                AudioManagerEx.Play(AudioID.Move);
                StartCoroutine(CommonAnimation.ShowEffectFail(EaterCard.transform.parent.parent.gameObject, 2));
                // The rate is computed while DuckCard still holds the sacrifice; CancelDuck below
                // clears it.
                EvolutionFail((PlayerDB)EaterCard.PlayerInfo, GetEvolutionRate(EaterCard.PlayerInfo, DuckCard.PlayerInfo));
                if (_isPrevent == false)
                {
                    Datas.PlayerData.RemovePlayer(DuckCard.PlayerID);
                    CancelDuck();
                }
            }

            ResourceManager.AddResourceItemsFromServer(req.Result["change"]);
            // Refreshes the guarantee display from the eater's updated EvolutionBase.
            EvBaseObj.OnSelectEater(((PlayerDB)EaterCard.PlayerInfo).EvolutionBase);
            // Rebuilding the sacrifice list drops a removed duck from it.
            SwitchEvolutionStatus(EvolutionStatus.Duck);
            UpdateEvolutionInfo();
        }
        else
        {
            // Any status code not listed leaves the message empty.
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "轉生不合法，素材卡片為編組內卡片";
                    break;
                case 12:
                    error = "錯誤，卡片不存在";
                    break;
                case 13:
                    error = "沒到頂，不能轉生";
                    break;
                case 14:
                    error = "肥料卡不可當作欲轉生卡片";
                    break;
                case 15:
                    error = "錢不夠，無法轉生";
                    break;
                case 16:
                    error = "卡片跟祭品不相同";
                    break;
                case 17:
                    error = "其實沒有防爆道具，不要裝了";
                    break;
                case 18:
                    error = "欲轉生卡片已經G9,不能再轉了";
                    break;
                case 19:
                    error = "該卡片已達目前玩家等級的轉生上限";
                    break;
                case 20:
                    error = "欲轉生卡片與祭品相同";
                    break;
                case 21:
                    error = "卡片已達該品階轉生上限";
                    break;
                case 22:
                    error = "進化卡不能拿來轉比自己高星數的卡";
                    break;
                case 23:
                    error = "欲強化卡在訓練所or遠征中";
                    break;
                default:
                    break;
            }

            MainControl.ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// Raises Born by one, resets level to 1 and experience and the guarantee base to 0. The
    /// potential goes up by one only while it stays at or below GameDefine.MAX_G_LEVEL; at the cap
    /// it is unchanged.
    /// </summary>
    public void EvolutionSuccess(PlayerDB player, bool isPotentialUpgrade)
    {
        PlayerData playerData = Datas.PlayerData as PlayerData;
        playerData.ResetPlayerBorn(player.PlayerId, player.Born + 1);
        playerData.ResetPlayerLevel(player.PlayerId, 1);
        playerData.ResetPlayerExp(player.PlayerId, 0);
        playerData.ResetPlayerEvolutionBase(player.PlayerId, 0);

        if (isPotentialUpgrade)
        {
            int potential = player.PotentialId + 1;
            if (potential <= GameDefine.MAX_G_LEVEL)
            {
                playerData.ResetPlayerPotential(player.PlayerId, potential);
            }
        }
    }

    /// <summary>
    /// Adds the guarantee value for this rate to the stored base, so repeated failures accumulate
    /// it.
    /// </summary>
    public void EvolutionFail(PlayerDB player, int evolutionRate)
    {
        PlayerData playerData = Datas.PlayerData as PlayerData;
        playerData.ResetPlayerEvolutionBase(player.PlayerId, player.EvolutionBase + GetEvBase(evolutionRate));
    }

    /// <summary>
    /// The GradeUp row index pairs both Born values, with nine duck values for each eater Born:
    /// eater Born 2 and duck Born 3 give 9 * 1 + 3 = 12. The row's rate times the duck's GradeUp is
    /// rounded up, so 0.5 * 45 = 22.5 becomes 23.
    /// </summary>
    public int GetEvolutionRate(PlayerBase eater, PlayerBase duck)
    {
        int gradeup = (9 * (eater.Born - 1)) + duck.Born;
        var load = SBSettings.GradeUp[gradeup];
        return Convert.ToInt16(Math.Ceiling(load.Rate * duck.GradeUp));
    }

    /// <summary>
    /// The rate times the factor in Const[91], rounded up: with a factor of 0.1, a rate of 35 gives
    /// 3.5, which becomes 4.
    /// </summary>
    public int GetEvBase(int evolutionRate)
    {
        float value = SBSettings.Const[91].Value.FloatValue * evolutionRate;
        return Convert.ToInt32(Math.Ceiling((double)value));
    }

    /// <summary>
    /// Returns 0 if either PotentialId is -1 or the duck's Born is outside 1 to 9. Otherwise the
    /// fraction in Const[1100 + Born] times 100 is added to the PotentialUpgrade table rate, and
    /// the sum is clamped to 0 to 100. For example, a duck with Born 2 reads Const[1102]; 0.05
    /// gives 5, and a table rate of 10 makes 15.
    /// </summary>
    public int GetPotentialUpgradeRate(PlayerBase eater, PlayerBase duck)
    {
        if (eater.PotentialId == -1 || duck.PotentialId == -1)
        {
            return 0;
        }

        int index = duck.Born;

        if (index < 1 || index > 9)
        {
            return 0;
        }

        int rate = Convert.ToInt32(SBSettings.Const[1100 + index].Value.DoubleValue * 100) + SBSettings.PotentialUpgrade[eater.PotentialId].Rate(duck.PotentialId);
        if (rate > 100)
        {
            rate = 100;
        }
        else if (rate < 0)
        {
            rate = 0;
        }

        return rate;
    }

    /// <summary>
    /// Shows the loading mask while the stage loads, passing selectPlayerId through to ShowStage.
    /// With the default value, PreviousSelectCardID stays empty, so back does not return to the
    /// enhancement screen.
    /// </summary>
    public static IEnumerator Show(string selectPlayerId = "")
    {
        NetLoadMaskObj.Instance.ShowBallMask();

        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.EvolutionController, selectPlayerId));

        NetLoadMaskObj.Instance.HideMask();

        //完成教學之前 轉生->返回 不會有教學.教學結束之後，越過進化教學會跳教學（規格上說在轉生頁面裡面教學，超過後就不會有但未超過會跳教學）
        if (Datas.UserData.hasTutorialStep(TutorialStep.GOVERNMENT_EVOLUTION_EXPLAIN) == false)
        { 
            // The evolution tutorial opens only while its step is not yet recorded for the user.
            GuideController.goTeachUI(TutorialStep.GOVERNMENT_EVOLUTION_EXPLAIN, SID.EvolutionController);
        } 
    }

    #endregion
}
