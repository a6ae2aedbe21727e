/*
 * Runs the card enhancement screen in two phases. First the player picks the card to enhance (the
 * eater). Then the player picks up to eight material cards, whose experience and cost are added
 * into running totals, and a RID61 request is sent with the eater ID and the material IDs.
 * SwitchEnhanceStatus moves between the phases and restores each phase's remembered sort.
 * UpdateSelectList rebuilds the card list for the current phase; in the material phase it also
 * clears the selection and totals and recomputes the automatic material candidates. AddFood,
 * RemoveFood and OnAutoEatFood keep _selectPlayerIDList, _totalCost and _totalExp in step, and
 * UpdateEnhanceInfo renders them. Static fields keep the last filter, sort and page across
 * openings of the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using Engine.Message;
using Common.Players;
using Common.Players.Enums;
using System;
using Engine.Stage;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;

/// <summary>
/// Extends the shared card-selection panel, which supplies the card list, paging, filter and sort
/// state (_currectSort, _currectFilter, _selectPlayerIDList, _minCardList, _playerList). This class
/// overrides selection to implement the eater and material phases.
/// </summary>
public class EnhanceController : SelectCardPanel
{

    /// <summary>
    /// Chooses which eater candidates GetEaterList returns: cards for which PlayerData.IsStart is
    /// true (Team), cards for which it is false (NoTeam), or both (All). The material list ignores
    /// this filter.
    /// </summary>
    public enum EnhanceEaterFilter
    {
        Team,
        NoTeam,
        All
    }

    /// <summary>
    /// 強化狀態
    /// </summary>
    public enum EnhanceStatus
    {
        /// <summary>
        /// 選擇要被強化的武將
        /// </summary>
        Eater,
        /// <summary>
        /// 選擇飼料
        /// </summary>
        Food
    }

    #region Const
    /// <summary>
    /// 計算飼料獲得EXP時額外經驗值的倍率, ID:66
    /// </summary>
    private double P66;
    /// <summary>
    /// 計算飼料費用時需要除以的數值 ID:67
    /// </summary>
    private double P67;
    /// <summary>
    /// 每等消耗會提升的額外經驗值(依照卡片階) ID:68
    /// </summary>
    private int P68;
    /// <summary>
    /// 升星所需要消耗的強化經驗值(依照星等) ,ID:69
    /// </summary>
    private int P69;
    #endregion
    /// <summary>
    /// Top Stage
    /// </summary>
    [HeavyDutyInspector.Comment("Top", HeavyDutyInspector.CommentType.Info)]
    public BaseStage EnhanceTop;
    /// <summary>
    /// 強化系統的小卡
    /// </summary>
    public SmallCard EaterCard { get; private set; }

    /// <summary>
    /// 強化按鈕資訊
    /// </summary>
    [HeavyDutyInspector.Comment("強化按鈕資訊", HeavyDutyInspector.CommentType.Info)]
    public EnhanceBtnInfoObj enhanceBtnInfoObj;

    /// <summary>
    /// 強化等級
    /// </summary>
    [HeavyDutyInspector.Comment("強化等級資訊", HeavyDutyInspector.CommentType.Info)]
    public EnhanceEaterLvInfoObj enhanceEaterLvInfoObj;

    /// <summary>
    /// 選取武將的相關訊息
    /// </summary>
    [HeavyDutyInspector.Comment("選取武將的相關訊息", HeavyDutyInspector.CommentType.Info)]
    public GameObject EaterTitle;

    /// <summary>
    /// "已編組(選取中)"
    /// </summary>
    [HeavyDutyInspector.Comment("篩選\"已編組(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowTeam;

    /// <summary>
    /// "未編組(選取中)"
    /// </summary>
    [HeavyDutyInspector.Comment("篩選\"未編組(選取中)\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowNoTeam;

    /// <summary>
    /// "顯示全部(選取中)"
    /// </summary>
    [HeavyDutyInspector.Comment("顯示全部(選取中)", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowAll;

    /// <summary>
    /// 選取肥料的相關訊息
    /// </summary>
    [HeavyDutyInspector.Comment("選取肥料的相關訊息", HeavyDutyInspector.CommentType.Info)]
    public GameObject SelectTitle;

    /// <summary>
    /// 目前選擇的肥料數量
    /// </summary>
    [HeavyDutyInspector.Comment("目前選擇的肥料數量", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text SelectFoodNumder;

    /// <summary>
    /// 強化狀態
    /// </summary>
    private EnhanceStatus _currectStatus;

    /// <summary>
    /// 強化狀態
    /// </summary>
    public EnhanceStatus Status { get { return _currectStatus; } }

    /// <summary>
    /// 目前過濾的條件
    /// </summary>
    #region FilterEater
    private static EnhanceEaterFilter _currectFilterEnhanceEater;

    /// <summary>
    /// Copied from the base _currectFilter at the end of every UpdateSelectList call, in either
    /// phase. It is written back into _currectFilter only when switching to the Eater phase.
    /// </summary>
    private static SelectFilter _lastFilterEater = SelectFilter.ALL;
    #endregion


    /// <summary>
    /// 最大選取人數
    /// </summary>
    private int _maxEatNumber;

    /// <summary>
    /// 目前消耗的角色價錢
    /// </summary>
    private int _totalCost;

    /// <summary>
    /// 目前消耗的角色獲得經驗
    /// </summary>
    private double _totalExp;

    /// <summary>
    /// 上次選取被強化的武將位置
    /// </summary>
    private static int _lastSelectEaterIndex;

    /// <summary>
    /// 上次選取肥料的位置
    /// </summary>
    private static int _lastSelectFooderIndex;

	/// <summary>
    /// 上次排序的屬性
    /// </summary>
	private static SortData _lastSortEater = null;

    /// <summary>
    /// 上次排序的屬性
    /// </summary>
	private static SortData _lastSortFood = null;

    /// <summary>
    /// 所有可自動加入的素材英雄
    /// </summary>
    private IList<string> _autoFoodList = null;

    #region 特效
    /// <summary>
    /// 成功特效
    /// </summary>
    [HeavyDutyInspector.Comment("成功特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectSuccess;
    /// <summary>
    /// 成功特效125%
    /// </summary>
    [HeavyDutyInspector.Comment("成功特效125%", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectPerfect125;
    /// <summary>
    /// 完美特效
    /// </summary>
    [HeavyDutyInspector.Comment("完美特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectPerfect;
    #endregion

    /// <summary>
    /// Tie-break order applied after the main sort to eater lists, and to the non-EXP part of the
    /// material list. It is filled once by SetSubSortPriority.
    /// </summary>
    protected IList<SortData> _subSortPriorityPeople { get; private set; }

    /// <summary>
    /// Tie-break order for EXP-type material cards. SetFooderSubSort rebuilds it whenever the
    /// material list is rebuilt, because it depends on the main sort type.
    /// </summary>
    protected IList<SortData> _subSortPriorityFood { get; private set; }

    public override void AwakeStage()
    {
        // The page selector prefab is instantiated under SelectPagePosition before base.AwakeStage
        // runs.
        GameObject selectPageGo = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
        _selectPage = SelectPagePosition.ExAddChild(selectPageGo).GetComponent<CommonPageSelector>();

        base.AwakeStage();

        #region Check Null
        if (EaterTitle == null) DebugEx.LogError("EnhanceController : EaterTitle is Not Find");

        if (ShowTeam == null) DebugEx.LogError("EnhanceController : ShowTeam is Not Find");

        if (ShowNoTeam == null) DebugEx.LogError("EnhanceController : ShowNoTeam is Not Find");

        if (ShowAll == null) DebugEx.LogError("EnhanceController : ShowAll is Not Find");

        if (SelectTitle == null) DebugEx.LogError("EnhanceController : SelectTitle is Not Find");

        if (SelectFoodNumder == null) DebugEx.LogError("EnhanceController : SelectFoodNumder is Not Find");

        // The eater card is looked up by a fixed child path under this stage's transform, so
        // renaming that hierarchy changes what is found here.
        EaterCard = transform.FindChild("CardMedium/card0/card_position/CardInfo").GetComponent<SmallCard>();
        if (EaterCard == null) DebugEx.LogError("EnhanceController : EaterCard is Not Find");
        #endregion

        // The enhancement tutorial is launched only while the user has not yet recorded this
        // tutorial step.
        if (!Datas.UserData.hasTutorialStep(Guide.TutorialStep.GOVERNMENT_ENHANCE_EXPLAIN))
        {
            GuideController.goTeachUI(Guide.TutorialStep.GOVERNMENT_ENHANCE_EXPLAIN, SID.EnhanceController);
        }

        StageManager.BindStage(SID.EnhanceTop, EnhanceTop);
        #region Const
        // Reads constants 66–69 once per awake. GetFoodCost and GetFoodExp use them for every
        // material's cost and experience.
        this.P66 = SBSettings.Const[66].Value.DoubleValue;
        this.P67 = SBSettings.Const[67].Value.DoubleValue;
        this.P68 = SBSettings.Const[68].Value.IntValue;
        this.P69 = SBSettings.Const[69].Value.IntValue;
		#endregion

		// The sort defaults are created only when the static fields are still null, so only the
		// first opening gets them. Later openings keep whatever sort was last used in each phase.
		if (_lastSortEater == null)
		{
			_lastSortEater = new SortData(SelectSort.TOTIAL_ABILITY, false);
		}

		if (_lastSortFood == null)
		{
			_lastSortFood = new SortData(SelectSort.CAMP, true);
		}

        UpdateSortBtn();
        UpdateFilterBtn();

        // Starting in the Eater phase copies the remembered eater sort and filter into the base
        // state before any list is built.
        SwitchEnhanceStatus(EnhanceStatus.Eater);
        // 強化上限為8
        _maxEatNumber = 8;

        // The people tie-break list must exist before the filter handler below calls
        // UpdateSelectList, which uses it.
        SetSubSortPriority();
        SetFooderSubSort(_currectSort.Type);

        // Reapplies the remembered eater filter, which builds the first list. Passing false keeps
        // the static page index instead of resetting it to page 0.
        switch (_currectFilterEnhanceEater)
        {
            case EnhanceEaterFilter.Team:
                OnShowTeam(false);
                break;
            case EnhanceEaterFilter.NoTeam:
                OnShowNoTeam(false);
                break;
            case EnhanceEaterFilter.All:
                OnShowAll(false);
                break;
        }


        // The stage is parked at the origin and deactivated; ShowStage activates it.
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    private void SetSubSortPriority()
    {
        // Ties are broken by camp (increasing), then star, name and evolution (each with Increase
        // false).
        _subSortPriorityPeople = new List<SortData>();
        _subSortPriorityPeople.Add(new SortData(SelectSort.CAMP, true));
        _subSortPriorityPeople.Add(new SortData(SelectSort.STAR, false));
        _subSortPriorityPeople.Add(new SortData(SelectSort.NAME, false));
        _subSortPriorityPeople.Add(new SortData(SelectSort.EVOLUTION, false));
    }

    /// <summary>
    /// Rebuilds the EXP-card tie-break list for the given main sort type. For CAMP it is camp, then
    /// enhance experience, both increasing. For TOTIAL_ABILITY or STAR it is enhance experience
    /// (not increasing), then camp. Any other sort type leaves the list empty.
    /// </summary>
    private void SetFooderSubSort(SelectSort type)
    {
        if (_subSortPriorityFood == null) _subSortPriorityFood = new List<SortData>();
        else _subSortPriorityFood.Clear();

        switch (type)
        {
            case SelectSort.CAMP:
                _subSortPriorityFood.Add(new SortData(SelectSort.CAMP, true));
                _subSortPriorityFood.Add(new SortData(SelectSort.ENHANCE_EXP, true));
                break;
            case SelectSort.TOTIAL_ABILITY:
            case SelectSort.STAR:
                _subSortPriorityFood.Add(new SortData(SelectSort.ENHANCE_EXP, false));
                _subSortPriorityFood.Add(new SortData(SelectSort.CAMP, true));
                break;
            default:
                break;
        }
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // An optional preselected player ID is read from param[1][0]. When it is a non-empty
        // string that resolves to a player, the Eater phase is skipped: that card becomes the
        // eater and the material list is built at once.
        if (param != null && param.Length >= 2 && param[1] != null)
        {
            object[] subParam = param[1] as object[];
            if (subParam != null && subParam.Length >= 1)
            {
                if (subParam[0].GetType().Equals(typeof(string)))
                {
                    string playerId = subParam[0] as string;
                    if (playerId != string.Empty)
                    {
                        PlayerDB player = Datas.PlayerData.GetPlayerByPlayerId(playerId);
                        if (player != null)
                        {
                            SelectEater(player);
                            SwitchEnhanceStatus(EnhanceStatus.Food);
                            UpdateSelectList();
                            UpdateEnhanceInfo();
                        }
                    }
                }
            }
        }

        transform.ExSetHighestOrder();
        gameObject.SetActive(true);
        // Runs even when no player was preselected, so the info panels show the initial or current
        // state when the screen appears.
        UpdateEnhanceInfo();
        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());
        MainControl.LogScreen(SID.EnhanceController.ToString());
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();
    }


    public override IEnumerator HideStage()
    {
        // The current page is saved into the static index of whichever phase the screen is left
        // in, so the next opening can return to it.
        StageManager.DestoryStage(SID.EnhanceTop);
        StageManager.DestoryStage(SID.EnhanceController);
        if (_currectStatus == EnhanceStatus.Eater)
        {
            _lastSelectEaterIndex = CurrectPage;
        }
        else
        {
            _lastSelectFooderIndex = CurrectPage;
        }
        yield break;
    }

    /// <summary>
    /// Sets the phase, toggles the two title groups and loads that phase's remembered sort into
    /// _currectSort, then refreshes the sort and filter buttons. It does not rebuild the list;
    /// callers follow it with UpdateSelectList.
    /// </summary>
    public void SwitchEnhanceStatus(EnhanceStatus status)
    {
        _currectStatus = status;
        switch (_currectStatus)
        {
            case EnhanceStatus.Eater:
                EaterTitle.SetActive(true);
                SelectTitle.SetActive(false);
                _currectSort.Type = _lastSortEater.Type;
                _currectSort.Increase = _lastSortEater.Increase;
                // Only the Eater phase restores a filter. The Food phase keeps whatever filter is
                // current.
                _currectFilter = _lastFilterEater;
                break;
            case EnhanceStatus.Food:
                EaterTitle.SetActive(false);
                SelectTitle.SetActive(true);
                _currectSort.Type = _lastSortFood.Type;
                _currectSort.Increase = _lastSortFood.Increase;
                // Overrides the remembered direction just copied, so the material list always
                // starts with Increase set to true.
                _currectSort.Increase = true;
                break;
        }
        UpdateSortBtn();
        UpdateFilterBtn();
    }

    /// <summary>
    /// 依據篩選條件取得清單
    /// </summary>
    /// <param name="filter">篩選進階選項</param>
    /// <returns></returns>
    private IList<string> GetEaterList(EnhanceEaterFilter filter)
    {
        // Wraps every owned card in a PlayerDB and keeps only FIELDER, PLAYER and DUCK types as
        // eater candidates, so EXP-type cards can never be enhanced here. It returns an empty list
        // when nothing matches.
        string[] originalList = Datas.PlayerData.AllPlayers.Keys;
        IList<string> _filterList = new List<string>();

        for (int i = 0; i < originalList.Length; i++)
        {
            PlayerDB player = new PlayerDB(originalList[i], Datas.PlayerData.AllPlayers[originalList[i]]);
            //角色類型為玩家、守備、野武將
            if (player.Type == PlayerType.FIELDER || player.Type == PlayerType.PLAYER || player.Type == PlayerType.DUCK)
            {
                switch (filter)
                {
                    #region 已編組
                    case EnhanceEaterFilter.Team:
                        if (Datas.PlayerData.IsStart(player.PlayerId)) _filterList.Add(player.PlayerId);
                        break;
                    #endregion
                    #region 未編組
                    case EnhanceEaterFilter.NoTeam:
                        if (!Datas.PlayerData.IsStart(player.PlayerId)) _filterList.Add(player.PlayerId);
                        break;
                    #endregion
                    #region 顯示全部
                    case EnhanceEaterFilter.All:
                        _filterList.Add(player.PlayerId);
                        break;
                    #endregion
                }
            }
        }
        return _filterList;
    }

    /// <summary>
    /// 取得肥料清單
    /// </summary>
    /// <returns></returns>
    private IList<string> GetFoodList()
    {
        // Builds the material candidates. It skips the eater itself and every card for which
        // IsStart is true, and keeps only FIELDER, PLAYER and EXP types, so DUCK cards cannot be
        // used as material. It requires an eater on EaterCard, because its PlayerID is compared
        // against every key.
        string[] originalList = Datas.PlayerData.AllPlayers.Keys;

        IList<string> _filterList = new List<string>();

        for (int i = 0; i < originalList.Length; i++)
        {
            if (EaterCard.PlayerID.Equals(originalList[i])) continue;
            if (Datas.PlayerData.IsStart(originalList[i])) continue;
            PlayerDB player = new PlayerDB(originalList[i], Datas.PlayerData.AllPlayers[originalList[i]]);
            if (player.Type != PlayerType.FIELDER && player.Type != PlayerType.PLAYER && player.Type != PlayerType.EXP) continue;
            _filterList.Add(player.PlayerId);
        }
        
        return _filterList;
    }

    protected override void SelectPlayer(MinCard targetCard)
    {
        // In the Eater phase a tap makes the card the eater and moves to the Food phase. The
        // UpdateSelectList call there also clears any material selection. In the Food phase a tap
        // adds the card as material.
        switch (_currectStatus)
        {
            case EnhanceStatus.Eater:
                SelectEater(Datas.PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
                SwitchEnhanceStatus(EnhanceStatus.Food);
                UpdateSelectList();
                break;
            case EnhanceStatus.Food:
                AddFood(Datas.PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
                break;
        }
        UpdateEnhanceInfo();
    }

    protected override void CancelSelectPlayer(MinCard targetCard)
    {
        // Only the Food phase supports deselecting. In the Eater phase a cancel does nothing, and
        // the eater is cleared through OnCancelEater instead.
        switch (_currectStatus)
        {
            case EnhanceStatus.Food:
                RemoveFood(Datas.PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
                UpdateEnhanceInfo();
                break;
        }
    }

    protected override void UpdateSelectBlack()
    {
        switch (_currectStatus)
        {
            case EnhanceStatus.Food:
                if (EaterCard == null) return;
                // For each visible selected card, the "Select/Factor" marker is shown only when
                // the material's camp equals the eater's camp.
                for (int i = 0; i < _minCardList.Count; i++)
                {
                    if (_selectPlayerIDList.Contains(_minCardList[i].PlayerID))
                    {
                        var selectFactorGameObject = _minCardList[i].transform.parent.ExBindGameObject("Select/Factor");
                    	selectFactorGameObject.SetActive(_minCardList[i].Info.Camp == EaterCard.PlayerInfo.Camp);
                    }
                }
                break;
        }
        base.UpdateSelectBlack();
    }

    private void AddFood(PlayerDB fooder)
    {
        // Cards for which IsStart is true are refused silently, matching GetFoodList and server
        // status 11.
        if (Datas.PlayerData.IsStart(fooder.PlayerId)) return;
        //先檢查是否已經八張
        if (_selectPlayerIDList.Count < _maxEatNumber)
        {
            // No eater means nothing can be added. Without this check, the cost and experience
            // formulas would have nothing to scale by.
            if (EaterCard.PlayerInfo == null) return;

            PlayerDB testEater = (PlayerDB)EaterCard.PlayerInfo;

            //在檢查吃了這次以後會不會超過上限
            int targetLevel = SBSettings.Level.GetLevelByExp(testEater.Born, testEater.Exp + (int)_totalExp, testEater.Level);
            if (targetLevel < SBSettings.Const.GetMaxBornLevel(testEater.Born))
            {
                // A card already in the selection is ignored, so its cost and experience are never
                // counted twice.
                if (!_selectPlayerIDList.Contains(fooder.PlayerId))
                {
                    _selectPlayerIDList.Add(fooder.PlayerId);
                    //選到的飼料把他增加的金錢計入
                    _totalCost += GetFoodCost(fooder);
                    _totalExp += GetFoodExp(fooder);
                }
            }
            else
            {
                //超過到八等的提示
                MessageManager.YesMessage(SBSettings.String[16076].Msg);
            }
        }
        else
        {
            //超過八張的限制
            MessageManager.YesMessage(SBSettings.String[16078].Msg);
        }
    }

    private void RemoveFood(PlayerDB fooder)
    {
        // Removes the same amounts AddFood added. Both formulas depend on the current eater, so
        // the totals stay consistent only while the eater is unchanged. Eater changes go through
        // CancelEater or UpdateSelectList, which zero the totals.
        if (_selectPlayerIDList.Contains(fooder.PlayerId))
        {
            _selectPlayerIDList.Remove(fooder.PlayerId);
            //沒選到飼料把他增加的金錢扣回
            _totalCost -= GetFoodCost(fooder);
            _totalExp -= GetFoodExp(fooder);
        }
    }

    protected override void ResetPlayer(MinCard script, string playerID)
    {
        // Fills a list slot from the player's data and overlays the starter mask for its
        // StarterPost.
        SmallCard tmpC = (SmallCard)script;
        PlayerDB tmpP = Datas.PlayerData.GetPlayerByPlayerId(playerID);
        tmpC.ResetCard(tmpP);
        tmpC.SetStarterMask(tmpP.StarterPost);
    }

    protected void SelectEater(PlayerDB player)
    {
        // Shows the eater frame (the card's grandparent) and records the page the eater was chosen
        // from.
        EaterCard.ResetCard(player);
        EaterCard.transform.parent.parent.gameObject.SetActive(true);
        _lastSelectEaterIndex = CurrectPage;
    }

    protected void CancelEater()
    {
        // Hides the eater frame and clears the chosen materials and both totals, so no cost or
        // experience from the previous eater carries over.
        EaterCard.Clear();
        EaterCard.transform.parent.parent.gameObject.SetActive(false);
        _totalCost = 0;
        _totalExp = 0;
        _selectPlayerIDList.Clear();
        _lastSelectFooderIndex = CurrectPage;
    }

    /// <summary>
    /// 更新目前編輯的資訊
    /// </summary>
    protected void UpdateEnhanceInfo()
    {
        // With an eater chosen, the panels show the level reached at Exp plus the truncated
        // experience total. For example, Exp 400 and _totalExp 165.7 give targetExp 565. An eater
        // already at its born-level cap shows the max-level state instead. With no materials
        // chosen, the button panel is told whether automatic material is available.
        if (EaterCard.PlayerInfo != null)
        {
            #region 更新目前選取武將訊息
            PlayerDB playerInfo = (PlayerDB)EaterCard.PlayerInfo;

            int targetExp = playerInfo.Exp + (int)_totalExp;

            if (playerInfo.Level >= SBSettings.Const.GetMaxBornLevel(playerInfo.Born))
            {
                enhanceEaterLvInfoObj.OnMaxLevel(playerInfo);
                enhanceBtnInfoObj.OnMaxLevel(playerInfo);
            }
            else
            {
                enhanceEaterLvInfoObj.OnSelectFood(playerInfo, targetExp);
                if (_selectPlayerIDList.Count > 0)
                {
                    enhanceBtnInfoObj.OnSelectFood(_totalCost);
                }
                else
                {
                    enhanceBtnInfoObj.OnNoSelectFood(_autoFoodList.Count != 0);
                }
            }
            #endregion
        }
        else
        {
            #region 初始化
            enhanceEaterLvInfoObj.OnInitial();
            enhanceBtnInfoObj.OnInitial();
            #endregion
        }
        #region 更新目前選取飼料訊息
        // Renders the selection count against the limit, e.g. "3 / 8".
        SelectFoodNumder.text = string.Format("{0} / {1}", _selectPlayerIDList.Count, _maxEatNumber);
        #endregion
    }

    /// <summary>
    /// Groups the EXP-type cards of the given list by camp and returns the group matching the
    /// eater's camp. If that group is empty, or the camp is none of the four, it falls back to the
    /// first non-empty group in the order WEI, SHU, WU, OTHER. The result can be empty. Order
    /// follows the input list, reversed for any main sort other than CAMP. For example, candidates
    /// [a, b, c] under a STAR sort come back as [c, b, a].
    /// </summary>
    public List<string> GetAutoFoodList(IList<string> originalList, PlayerDB eater)
    {
        List<string> allWeiList = new List<string>();
        List<string> allSHUList = new List<string>();
        List<string> allWUList = new List<string>();
        List<string> allOtherList = new List<string>();
        for (int i = 0; i < originalList.Count; i++)
        {
            PlayerDB player = Datas.PlayerData.GetPlayerByPlayerId(originalList[i]);
            if (player != null && player.Type == PlayerType.EXP)
            {
                switch (player.Camp)
                {
                    case PlayerCamp.WEI:
                        allWeiList.Add(player.PlayerId);
                        break;
                    case PlayerCamp.SHU:
                        allSHUList.Add(player.PlayerId);
                        break;
                    case PlayerCamp.WU:
                        allWUList.Add(player.PlayerId);
                        break;
                    case PlayerCamp.OTHER:
                        allOtherList.Add(player.PlayerId);
                        break;
                }
            }
        }

        List<string> returnPlayerId = null;

        switch (eater.Camp)
        {
            case PlayerCamp.WEI:
                returnPlayerId = allWeiList;
                break;
            case PlayerCamp.SHU:
                returnPlayerId = allSHUList;
                break;
            case PlayerCamp.WU:
                returnPlayerId = allWUList;
                break;
            case PlayerCamp.OTHER:
                returnPlayerId = allOtherList;
                break;
        }

        if (returnPlayerId == null || returnPlayerId.Count == 0)
        {
            returnPlayerId = allWeiList;
        }

        if (returnPlayerId.Count == 0)
        {
            returnPlayerId = allSHUList;
        }

        if (returnPlayerId.Count == 0)
        {
            returnPlayerId = allWUList;
        }

        if (returnPlayerId.Count == 0)
        {
            returnPlayerId = allOtherList;
        }

        switch (_currectSort.Type)
        {
            case SelectSort.CAMP:
                return returnPlayerId;
            default:
                if (returnPlayerId != null) returnPlayerId.Reverse();
                return returnPlayerId;
        }
    }

    #region 功能Button

    public void OnCancelEater()
    {
        // The eater is cleared before switching phase, so the rebuilt eater list and the info
        // panels see no eater and no materials.
        CancelEater();
        SwitchEnhanceStatus(EnhanceStatus.Eater);
        UpdateSelectList();
        UpdateEnhanceInfo();
    }

    public void OnLongPressEater()
    {
        // Opens the large card view for the eater alone; it does nothing when no eater is shown.
        if (EaterCard.Info == null) return;
        IList<PlayerBase> showCard = new List<PlayerBase>() { EaterCard.Info };
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(showCard, showCard[0]));
    }

    /// <summary>
    /// Each filter handler stores the choice in a static field, so it survives reopening, and
    /// rebuilds the list. The argument is passed on as isResetPage: true returns to page 0.
    /// </summary>
    public void OnShowTeam(bool initial = false)
    {
        _currectFilterEnhanceEater = EnhanceEaterFilter.Team;
        UpdateSelectList(initial);
        UpdateFilterBtnStatus();
    }

    public void OnShowNoTeam(bool initial = false)
    {
        _currectFilterEnhanceEater = EnhanceEaterFilter.NoTeam;
        UpdateSelectList(initial);
        UpdateFilterBtnStatus();
    }

    public void OnShowAll(bool initial = false)
    {
        _currectFilterEnhanceEater = EnhanceEaterFilter.All;
        UpdateSelectList(initial);
        UpdateFilterBtnStatus();
    }

    #region Select List

    protected override void UpdateSelectList(bool isResetPage = false)
    {
        // currentIndex is the page to show, taken from the static index of the current phase.
        // Resetting sets that index to 0 first.
        int currentIndex = 0;
        IList<string> _temp = new List<string>();

        switch (_currectStatus)
        {
            case EnhanceStatus.Eater:
                if (isResetPage)
                {
                    _lastSelectEaterIndex = 0;
                }

                currentIndex = _lastSelectEaterIndex;

                // Eater pipeline: the candidate list is passed through the base filter, the main
                // sort, then the people tie-breaks. The sort used is then saved for the next time
                // the Eater phase is entered.
                _temp = GetEaterList(_currectFilterEnhanceEater);

                _temp = FilterList(_temp);
                _temp = SortList(_temp, _currectSort);
                _temp = SubSortList(_temp, _subSortPriorityPeople);

                _lastSortEater.Type = _currectSort.Type;
                _lastSortEater.Increase = _currectSort.Increase;

                break;
            case EnhanceStatus.Food:
                if (isResetPage)
                {
                    _lastSelectFooderIndex = 0;
                }

                currentIndex = _lastSelectFooderIndex;

                _temp = GetFoodList();

                _temp = FilterList(_temp);

                // The material sort is remembered before the tie-break list for EXP cards is
                // rebuilt from the sort type.
                _lastSortFood.Type = _currectSort.Type;
                _lastSortFood.Increase = _currectSort.Increase;

                SetFooderSubSort(_currectSort.Type);

                IList<string> _exps = new List<string>();
                IList<string> _peoples = new List<string>();
                // Candidates are split by the type encoded in the ID, so every EXP card is listed
                // before every other material. Each group is sorted on its own with its own
                // tie-breaks.
                for (int i = 0; i < _temp.Count; i++)
                {
                    if (PlayerDB.GetType(_temp[i]) == (int)PlayerType.EXP)
                    {
                        _exps.Add(_temp[i]);
                    }
                    else
                    {
                        _peoples.Add(_temp[i]);
                    }
                }

                _exps = SortList(_exps, _currectSort);
                _exps = SubSortList(_exps, _subSortPriorityFood);

                _peoples = SortList(_peoples, _currectSort);
                _peoples = SubSortList(_peoples, _subSortPriorityPeople);

                _temp.Clear();
                ((List<string>)_temp).AddRange(_exps);
                ((List<string>)_temp).AddRange(_peoples);


                PlayerDB player = (PlayerDB)EaterCard.Info;
                // The automatic candidates are drawn from the list just built, so they follow its
                // visible order, and are limited to the eater's camp or its fallback.
                _autoFoodList = GetAutoFoodList(_temp, player);

                // Every rebuild in the Food phase drops the chosen materials and zeroes both
                // totals. Changing sort or filter while choosing materials therefore starts the
                // selection over.
                _selectPlayerIDList.Clear();
                _totalCost = 0;
                _totalExp = 0;
                UpdateEnhanceInfo();
                break;
        }
        SetPlayerList(_temp, currentIndex);

        // Runs in both phases, so a filter changed during the Food phase becomes the remembered
        // eater filter.
        _lastFilterEater = _currectFilter;
    }

    private void UpdateFilterBtnStatus()
    {
        // Exactly one of the three filter indicators ends up active, matching the static filter
        // value.
        ShowTeam.SetActive(false);
        ShowNoTeam.SetActive(false);
        ShowAll.SetActive(false);
        switch (_currectFilterEnhanceEater)
        {
            case EnhanceEaterFilter.Team:
                ShowTeam.SetActive(true);
                break;
            case EnhanceEaterFilter.NoTeam:
                ShowNoTeam.SetActive(true);
                break;
            case EnhanceEaterFilter.All:
                ShowAll.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 自動加入飼料
    /// </summary>
    public void OnAutoEatFood()
    {
        // Only acts in the Food phase. The local exp starts from _totalExp and grows by the same
        // amounts, so it tracks the total used for the cap check.
        switch (_currectStatus)
        {
            case EnhanceStatus.Food:
                PlayerDB player = (PlayerDB)EaterCard.Info;
                int findFoodIndex = 0;

                // Unlike AddFood, the cap is checked after the card is added, so the card that
                // reaches the eater's born-level cap is included and then the loop stops.
                // findFoodIndex records the candidate index of the last card added.
                double exp = _totalExp;
                // Candidates are appended to any material already chosen by hand. The loop skips
                // cards already chosen and stops once the selection limit is reached.
                for (int i = 0; i < _autoFoodList.Count && _selectPlayerIDList.Count < _maxEatNumber; i++)
                {
                    if (!_selectPlayerIDList.Contains(_autoFoodList[i]))
                    {
                        PlayerDB fooder = Datas.PlayerData.GetPlayerByPlayerId(_autoFoodList[i]);
                        _selectPlayerIDList.Add(fooder.PlayerId);
                        _totalExp += GetFoodExp(fooder);
                        _totalCost += GetFoodCost(fooder);
                        findFoodIndex = i;

                        // GetFoodExp already holds the same-camp bonus.
                        exp += GetFoodExp(fooder);
                        // Converts the projected experience to a level with the same table AddFood
                        // uses. Once it reaches the cap, no further candidates are taken.
                        int lvl = SBSettings.Level.GetLevelByExp(player.Born, EaterCard.Info.Exp + (int)exp, player.Level);
                        if (lvl >= SBSettings.Const.GetMaxBornLevel(player.Born))
                        {
                            break;
                        }
                    }
                }

                if (_selectPlayerIDList.Count > 0 && _autoFoodList.Count > 0)
                {
                    UpdateEnhanceInfo();
                    UpdateSelectBlack();
                    // Chooses which candidate's page to show. For a CAMP sort, or when the last
                    // added card was candidate 0, it is the first candidate; otherwise it is the
                    // one before the last added. For example, findFoodIndex 5 gives candidate 4.
                    // If that sits at position 23 in _playerList with 10 slots per page, 23 / 10
                    // gives page 2.
                    int passIndex = _currectSort.Type == SelectSort.CAMP || findFoodIndex == 0 ? 0 : findFoodIndex - 1;
                    int getAllCardListIndex = _playerList.IndexOf(_autoFoodList[passIndex]);
                    int passPage = getAllCardListIndex / _minCardList.Count;

                    SetPlayerList(_playerList, passPage);
                }
                else
                {
                    // Reached when nothing is selected or there are no candidates at all,
                    // including when manual picks exist but _autoFoodList is empty.
                    MessageManager.YesMessage(SBSettings.String[16079].Msg);
                }
                break;
        }
    }

    public void OnGoToEvolution()
    {
        CoroutineEx.StartCoroutine(GoToEvolution());
    }

    /// <summary>
    /// Waits for the evolution screen to finish showing with the eater's ID, then hides this stage,
    /// which also saves the current page.
    /// </summary>
    private IEnumerator GoToEvolution()
    {
        yield return CoroutineEx.StartCoroutine(EvolutionController.Show(EaterCard.PlayerID));   //進化場景

        CoroutineEx.StartCoroutine(HideStage());
        yield break;
    }

    #region 強化
    /// <summary>
    /// RID 61 之驗證Flag組合
    /// </summary>
    public void OnEnhance()
    {
        // Builds a bit mask over the chosen materials: bit 1 when any non-EXP card has 3 or more
        // stars, bit 2 when any card has Born above 1. For example, a 4-star PLAYER card with Born
        // 2 sets both bits, so flag is 3.
        int flag = 0;
        for (int i = 0; i < _selectPlayerIDList.Count; i++)
        {
            PlayerDB fooder = new PlayerDB(_selectPlayerIDList[i], Datas.PlayerData.AllPlayers[_selectPlayerIDList[i]]);
            #region 檢查是否有3星以上的武將參加強化。
            if (fooder.Star >= 3 && fooder.Type != PlayerType.EXP)
            {
                flag |= 1;
            }
            #endregion
            #region 檢查是否有卡片階大於1的武將參加強化。
            if (fooder.Born > 1)
            {
                flag |= 2;
            }
            #endregion
        }

        ShowConfirmMessage(flag);
    }

    private void ShowConfirmMessage(int flag)
    {
        // Each set bit produces one yes/no prompt, bit 1 first. Confirming clears that bit and
        // re-enters, so flag 3 shows message 95, then message 97, then starts Enhance. Only the
        // ENTER callback continues; any other answer stops without sending.
        if (flag == 0)
        {
            CoroutineEx.StartCoroutine(Enhance());
        }
        else
        {
            if ((flag & 1) > 0)
            {
                flag ^= 1;
                MessageData lifeLimitMessage = new MessageData(MID.MessageYesNo, new object[] { SBSettings.String[95].Msg });
                lifeLimitMessage.AddCallback(MessageEventType.ENTER, (x) => { ShowConfirmMessage(flag); });
                MessageManager.AddMessage(lifeLimitMessage);
            }
            else if ((flag & 2) > 0)
            {
                flag ^= 2;
                MessageData lifeLimitMessage = new MessageData(MID.MessageYesNo, new object[] { SBSettings.String[97].Msg });
                lifeLimitMessage.AddCallback(MessageEventType.ENTER, (x) => { ShowConfirmMessage(flag); });
                MessageManager.AddMessage(lifeLimitMessage);
            }
        }
    }

    /// <summary>
    /// 送出強化迭代要求
    /// </summary>
    /// <returns></returns>
    public IEnumerator Enhance()
    {
        // Sends the eater ID with a JSON array of the material IDs. On status 0 it plays the
        // effect chosen by Result[0], removes the materials locally, and syncs level from
        // Result[3], experience from Result[1], card info, and items from Result[2]. Other
        // statuses show a mapped error message.
        DebugEx.Log("SendRID61 : 強化");
        PlayerDB player = (PlayerDB)EaterCard.PlayerInfo;
        if (player == null)
        {
            DebugEx.LogError("EaterCard is Null");
            yield break;
        }

        string eaterPlayerId = player.PlayerId;

        Json sacrifice = new Json();
        sacrifice.IsArray = true;

        for (int i = 0; i < _selectPlayerIDList.Count; i++)
        {
            sacrifice[i] = (Json)_selectPlayerIDList[i];
        }

        RID61Request req = new RID61Request(eaterPlayerId, sacrifice);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid61 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid61回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            AudioManagerEx.Play(AudioID.Enhance);
            // The effect coroutine runs on this component while the local data is updated.
            StartCoroutine(ShowEffect((string)req.Result[0]));
            // 消耗被吃掉的卡
            DebugEx.LogWarning("sacrifice Count : ", sacrifice.Count);
            // Materials are removed using the IDs in the request array, so only the cards that
            // were sent are deleted.
            for (int i = 0; i < sacrifice.Count; i++)
            {
                string playerId = sacrifice[i].StringValue;
                Datas.PlayerData.RemovePlayer(playerId);
            }
            // 強化後等級同步
            Datas.PlayerData.ResetPlayerLevel(eaterPlayerId, req.Result[3].IntValue);
            // 強化後EXP同步
            Datas.PlayerData.ResetPlayerExp(eaterPlayerId, req.Result[1].IntValue);
            // 強化之後，角色卡片的屬性和招式也要同步
            Datas.PlayerData.UpdateCardInfo(eaterPlayerId);
            // 同步道具
            ResourceManager.AddResourceItemsFromServer(req.Result[2]);
            // 清除費用 
            _totalCost = 0;
            // The totals and selection are cleared before the list is rebuilt. UpdateSelectList in
            // the Food phase then leaves out the consumed cards and recomputes the automatic
            // candidates.
            _totalExp = 0;
            // 清除選擇的肥料
            _selectPlayerIDList.Clear();
            _lastSelectFooderIndex = CurrectPage;
            UpdateSelectList();
            UpdateEnhanceInfo();

        }
        else
        {
            // Statuses 11–18 map to fixed text. Any other non-zero status passes an empty string
            // to the error display.
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "強化不合法，有祭品為編組內卡片";
                    break;
                case 12:
                    error = "錯誤，卡片不存在";
                    break;
                case 13:
                    error = "到頂了，不能強化";
                    break;
                case 14:
                    error = "肥料卡不可當作欲強化卡片";
                    break;
                case 15:
                    error = "錢不夠，無法強化";
                    break;
                case 16:
                    error = "肥料數量超過八張或沒有半張";
                    break;
                case 17:
                    error = "欲強化卡片出現在祭品之中";
                    break;
                case 18:
                    error = "欲強化卡在訓練所or遠征中";
                    break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
    }

    public int GetFoodCost(PlayerDB player)
    {
        if (EaterCard.PlayerInfo == null) return 0;
        // cost = ceil((EnhanceExp + TotalEnhanceExp × P66) / P67). The level and born terms are
        // added, and the sum is scaled by the eater's Born and constant 501. For example,
        // EnhanceExp 100, TotalEnhanceExp 50, P66 0.2 and P67 10 give ceil(11) = 11. Level 3 with
        // P68 5 and Born 2 with P69 20 add 10 + 20 = 30. With eater Born 1 and constant 501 at
        // 1.0, the result is 41.
        int cost = (int)System.Math.Ceiling((player.EnhanceExp + player.TotalEnhanceExp() * P66) / P67);
        // 等級加成內 (等級 - 1) * 每等消耗會提升的額外經驗值(依照卡片階) + (卡片階 - 1) *  升星所需要消耗的強化經驗值(依照星等) 
        double addExpValue = ((player.Level - 1) * P68) + (((player.Born) - 1) * P69);
        double expValue = (cost + addExpValue) * EaterCard.PlayerInfo.Born * SBSettings.Const[501].Value.DoubleValue;
        // The final product is truncated to int; it returns 0 when there is no eater.
        return (int)expValue;
    }

    public double GetFoodExp(PlayerDB player)
    {
        // Returns (EnhanceExp + TotalEnhanceExp × P66), multiplied by 1.5 when the material's
        // CampId equals the eater's. For example, 100 + 50 × 0.2 = 110, or 165 in the same camp.
        // The result is not rounded here. UpdateEnhanceInfo truncates the sum, and OnAutoEatFood
        // truncates its running copy before each level check.
        if (EaterCard.PlayerInfo == null) return 0;
        int baseValue = player.EnhanceExp;
        double extraValue = player.TotalEnhanceExp();
        double returnValue = (baseValue + extraValue * P66) * (player.CampId == EaterCard.PlayerInfo.CampId ? 1.5f : 1f);
        return returnValue;
    }

    private IEnumerator ShowEffect(string factor)
    {
        GameObject effect = null;
        // The factor string is matched exactly: "1.5" and "1.25" select the two higher effects,
        // and any other value selects the normal success effect.
        if (factor.Equals("1.5"))
        {
            //完美特效
            effect = gameObject.ExAddChild(EffectPerfect);
        }
        else if (factor.Equals("1.25"))
        {
            //成功特效125%
            effect = gameObject.ExAddChild(EffectPerfect125);

        }
        else 
        {
            //一般成功特效
            effect = gameObject.ExAddChild(EffectSuccess);
        }
        // The effect object is destroyed 2.5 seconds after it is added.
        yield return new WaitForSeconds(2.5f);
        if (effect != null) Destroy(effect);
    }

    #endregion

    #region Static
    public static IEnumerator Show(string selectPlayerId = "")
    {
        // Static entry point for opening this screen. An empty ID, the default, means ShowStage
        // starts in the Eater phase; a valid ID opens straight into material selection for that
        // card.
        return MainMenuController.ShowTheme(SID.EnhanceController, new object[] { selectPlayerId });
    }
    #endregion

    #endregion

    #endregion
}
