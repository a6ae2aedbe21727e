/*
 * Runs the screen where enhance items are granted to one chosen player card, and owns four
 * sub-stages (top bar, eater list, item list, bounce message). It binds them to StageManager on
 * awake, swaps them as the user moves between picking a card and picking items, and destroys them
 * all on hide. Picked items live in _usedItem as item id to count. Each change recomputes the four
 * ability bars against a per-ability cap. Grant sends RID122 and GrantBounce sends RID124, then
 * they update local player data and dispatch GrantEvent callbacks that the sub-stages listen to.
 */
using DG.Tweening;
using Common.Players;
using Common.Settings;
using Common.Data;
using Common.EnhanceItem;
using Common.EnhanceItem.Enums;
using Engine.Stage;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;
using Engine.Audio;
using Guide;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grant.Event;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 授予介面
/// </summary>
public class GrantController : BaseStage
{
    /// <summary>
    /// SwitchGrantStatus has no case for SelectEater, so that value only records that a card is
    /// chosen and leaves whichever panel is already active.
    /// </summary>
    public enum GrantStatus
    {
        SelectEater,
        Eater,
        EnhanceItem
    }

	/// <summary>
	/// 授予Top
	/// </summary>
	[Comment("授予Top", CommentType.Info)]
    public BaseStage GrantTop;
    /// <summary>
    /// 授予武將
    /// </summary>
    [Comment("授予武將", CommentType.Info)]
    public BaseStage GrantEater;
    /// <summary>
    /// 授予道具
    /// </summary>
    [Comment("授予道具", CommentType.Info)]
    public BaseStage GrantItem;
    /// <summary>
    /// 授予取回
    /// </summary>
    [Comment("授予取回", CommentType.Info)]
    public BaseStage GrantBounceMsg;

    /// <summary>
    /// 選取武將的按鈕
    /// </summary>
    [Comment("選取武將的按鈕", CommentType.Info)]
    public Button EaterBtn;
    /// <summary>
    /// 寶物收回按鈕
    /// </summary>
    [Comment("寶物收回按鈕", CommentType.Info)]
    public Button GrantBounceBtn1;
    public Button GrantBounceBtn2;

    /// <summary>
    /// 選取武將的相關介面
    /// </summary>
    [Comment("選取武將的相關介面", CommentType.Info)]
    public GameObject EaterPanel;
    /// <summary>
    /// 選取道具的相關介面
    /// </summary>
    [Comment("選取道具的相關介面", CommentType.Info)]
    public GameObject ItemPanel;

    /// <summary>
    /// 技巧條
    /// </summary>
    [Comment("技巧條", CommentType.Info)]
    public EnhanceEnergyBar ContactBar;
    /// <summary>
    /// 力量條
    /// </summary>
    [Comment("力量條", CommentType.Info)]
    public EnhanceEnergyBar PowerBar;
    /// <summary>
    /// 敏捷條
    /// </summary>
    [Comment("敏捷條", CommentType.Info)]
    public EnhanceEnergyBar AgilityBar;
    /// <summary>
    /// 精神條
    /// </summary>
    [Comment("精神條", CommentType.Info)]
    public EnhanceEnergyBar MentalBar;

    /// <summary>
    /// 使用特效
    /// </summary>
    [Comment("使用特效", CommentType.Info)]
    public GameObject UseEffect;
    /// <summary>
    /// 贈與音效
    /// </summary>
    [Comment("贈與音效", CommentType.Info)]
    public AudioClip GiveSound;

    /// <summary>
    /// Read by OnCancelSelectEater to decide whether cancelling clears the card in place or returns
    /// from the item panel to the card list.
    /// </summary>
    private GrantStatus _currectStatus;
    /// <summary>
    /// Maps an enhance item id to how many of it the user has picked. An entry may hold 0, and
    /// readers skip zero counts. It is emptied after a grant, a bounce, a cancel from the item
    /// panel, and at the start of AutoSelect.
    /// </summary>
    private IDictionary<int, int> _usedItem;
    /// <summary>
    /// The spawned effect object and its coroutine are kept so RemoveEffect can stop and destroy
    /// them early on cancel or hide.
    /// </summary>
    private GameObject _effectShowing;
    private IEnumerator _effectRoutine;

    public SmallCard EaterCard { get; private set; }
    public GrantEvent GrantEvent { get; private set; }
    public GrantStatus Status { get { return _currectStatus; } }
    /// <summary>
    /// The cast yields null when no card is loaded, which GetBounceCost checks before reading the
    /// enhancement values.
    /// </summary>
    public PlayerDB EaterPlayer { get { return (PlayerDB)EaterCard.PlayerInfo; } }

    public override void AwakeStage()
    {
        // The missing-reference checks below only log, and setup continues either way.
        base.AwakeStage();

        if (EaterBtn == null) { DebugEx.LogError("GrantController : EaterBtn is Not Find"); }
        if (EaterPanel == null) { DebugEx.LogError("GrantController : EaterPanel is Not Find"); }
        if (ItemPanel == null) { DebugEx.LogError("GrantController : ItemPanel is Not Find"); }
        if (ContactBar == null) { DebugEx.LogError("GrantController : ContactBar is Not Find"); }
        if (PowerBar == null) { DebugEx.LogError("GrantController : PowerBar is Not Find"); }
        if (AgilityBar == null) { DebugEx.LogError("GrantController : AgilityBar is Not Find"); }
        if (MentalBar == null) { DebugEx.LogError("GrantController : MentalBar is Not Find"); }

        EaterCard = transform.FindChild("CardMedium/card0/card_position/CardInfo").GetComponent<SmallCard>();
        if (EaterCard == null) { DebugEx.LogError("GrantController : EaterCard is Not Find"); }

        GrantEvent = new GrantEvent();
        _usedItem = new Dictionary<int, int>();
        
        // The sub-stages must be bound before GoEater runs, because AddEaterStage shows
        // SID.GrantEater through StageManager.
        StageManager.BindStage(SID.GrantTop, this.GrantTop);
        StageManager.BindStage(SID.GrantEater, this.GrantEater);
        StageManager.BindStage(SID.GrantItem, this.GrantItem);
        StageManager.BindStage(SID.GrantBounce, this.GrantBounceMsg);
        
        ContactBar.Clear();
        PowerBar.Clear();
        AgilityBar.Clear();
        MentalBar.Clear();
        GoEater();

        // Stays inactive until ShowStage turns it on.
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Raises the draw order so the screen sits above other stages before it becomes visible.
        transform.ExSetHighestOrder();
        gameObject.SetActive(true);
        MainControl.LogScreen(SID.GrantController.ToString());
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();
    }

    public override IEnumerator HideStage()
    {
        // Hiding tears down every sub-stage and this stage itself rather than just deactivating
        // them, then stops any running effect.
        StageManager.DestoryStage(SID.GrantTop);
        StageManager.DestoryStage(SID.GrantEater);
        StageManager.DestoryStage(SID.GrantItem);
        StageManager.DestoryStage(SID.GrantBounce);
        StageManager.DestoryStage(SID.GrantController);
        RemoveEffect();
        yield break;
    }

    /// <summary>
    /// Only Eater and EnhanceItem toggle the two panels, and they are mutually exclusive.
    /// </summary>
    public void SwitchGrantStatus(GrantStatus status)
    {
        _currectStatus = status;
        switch(_currectStatus)
        {
            case GrantStatus.Eater: EaterPanel.SetActive(true); ItemPanel.SetActive(false); break;
            case GrantStatus.EnhanceItem: EaterPanel.SetActive(false); ItemPanel.SetActive(true); break;
        }
    }

    /// <summary>
    /// 回到一開始的選武將狀態
    /// </summary>
    public void GoEater()
    {
        SwitchGrantStatus(GrantStatus.Eater);
        // Fire-and-forget, so the status and panels change at once while the stage swap finishes
        // later.
        CoroutineEx.StartCoroutine(AddEaterStage());
    }

    private IEnumerator AddEaterStage()
    {
        // The event is dispatched before the swap starts, so listeners react while the item stage
        // hides and the eater stage shows in parallel.
        GrantEvent.DispatchCallback(GrantEventType.SELECT_EATER);
        yield return CoroutineEx.StartCoroutine(CoroutineEx.ParallelRoutines(new IEnumerator[] { StageManager.HideStage(SID.GrantItem), StageManager.ShowStage(SID.GrantEater) }));
    }

    /// <summary>
    /// 選道具ui
    /// </summary>
    public void GoSelectItem()
    {
        SwitchGrantStatus(GrantStatus.EnhanceItem);
        CoroutineEx.StartCoroutine(AddItemStage());   
    }

    private IEnumerator AddItemStage()
    {
        GrantEvent.DispatchCallback(GrantEventType.SELECT_ITEM);
        // The mirror of AddEaterStage: the item stage shows while the eater stage hides, both in
        // parallel.
        yield return CoroutineEx.StartCoroutine(CoroutineEx.ParallelRoutines(new IEnumerator[] { StageManager.ShowStage(SID.GrantItem), StageManager.HideStage(SID.GrantEater) }));
    }

    /// <summary>
    /// 寶物取回介面
    /// </summary>
    public void OnShowGrantBounceInfo()
    {
        CoroutineEx.StartCoroutine(AddBounceStage());
    }

    private IEnumerator AddBounceStage()
    {
        // The bounce stage is shown on top without hiding the eater or item stage.
        GrantEvent.DispatchCallback(GrantEventType.ITEM_BOUNCE);
        yield return CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.GrantBounce));
    }

    /// <summary>
    /// 選取武將
    /// </summary>
    public void OnSelectEater(MinCard targetCard)
    {
        // Loads the chosen card into the large display, then recomputes the buttons and bars from
        // the new player.
        SwitchGrantStatus(GrantStatus.SelectEater);
        UpdateEaterInfo(targetCard.PlayerID);
        UpdateEnhanceInfo();
    }

    /// <summary>
    /// 取消武將
    /// </summary>
    public void OnCancelEater(MinCard targetCard)
    {
        // Returns to the plain list status with an empty card, so UpdateEnhanceInfo takes its
        // no-card branch and disables the buttons.
        SwitchGrantStatus(GrantStatus.Eater);
        ClearEaterInfo();
        UpdateEnhanceInfo();
    }

    /// <summary>
    /// 進入強化物品的畫面
    /// </summary>
    public void OnEnterEater()
    {
        GoSelectItem();
    }

    /// <summary>
    /// 取消武將狀態
    /// </summary>
    public void OnCancelSelectEater()
    {
        // The card and effect are cleared first. The branch then depends on where the user was.
        // From the card list it dispatches CANCEL_EATER so the list drops its highlight. From the
        // item panel it discards picks and goes back through GoEater, which dispatches
        // SELECT_EATER instead.
        ClearEaterInfo();
        UpdateEnhanceInfo();
        RemoveEffect();
        switch (_currectStatus)
        {
            case GrantStatus.SelectEater:
            case GrantStatus.Eater:
                SwitchGrantStatus(GrantStatus.Eater);
                GrantEvent.DispatchCallback(GrantEventType.CANCEL_EATER);
                break;
            case GrantStatus.EnhanceItem: 
                _usedItem.Clear();
                GoEater();
                break;
        }
    }

    /// <summary>
    /// 長按武將開啟小卡資訊
    /// </summary>
    public void OnLongPressEater()
    {
        // Does nothing with an empty card. Otherwise it wraps the single player in a list because
        // BigCardPanel takes a list plus the entry to open.
        if (EaterCard.Info == null) { return; }
        IList<PlayerBase> list = new List<PlayerBase>() { EaterCard.Info };
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(list, list[0]));
    }

    protected void UpdateEaterInfo(string playerId)
    {
        // Builds a fresh PlayerDB from the shared player table, so the card shows stored values
        // plus nothing pending.
        EaterCard.ResetCard(new PlayerDB(playerId, Datas.PlayerData.AllPlayers[playerId]));
        // The card's frame two levels up is what is shown and hidden, not the card component
        // itself.
        EaterCard.transform.parent.parent.gameObject.SetActive(true);
    }

    protected void ClearEaterInfo()
    {
        EaterCard.Clear();
        EaterCard.transform.parent.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 要使用道具狀態後要作的處理
    /// </summary>
    protected void UpdateEnhanceInfo()
    {
        // With a card, each bar receives four values: the base stat, the enhancement already
        // granted, the pending gain from picked items, and the cap. The bounce buttons follow
        // CheckCanGrantBounce. Without a card, every button is disabled and all bars are cleared.
        if (EaterCard.PlayerInfo != null)
        {
            var player = (PlayerDB)EaterCard.PlayerInfo;
            EaterBtn.interactable = true;
            CheckCanGrantBounce(player);

            int contactMax = GetMaxEnhance(EnhanceItemAbility.CONTACT);
            int powerMax = GetMaxEnhance(EnhanceItemAbility.POWER);
            int agilityMax = GetMaxEnhance(EnhanceItemAbility.AGILITY);
            int mentalMax = GetMaxEnhance(EnhanceItemAbility.MENTAL);

            int enhanceContact = GetEnhanceValue(EnhanceItemAbility.CONTACT);
            ContactBar.AddEnergy(player.Contact, player.EnhanceContact, enhanceContact, contactMax);

            int enhancePower = GetEnhanceValue(EnhanceItemAbility.POWER);
            PowerBar.AddEnergy(player.Power, player.EnhancePower, enhancePower, powerMax);

            int enhanceSpeed = GetEnhanceValue(EnhanceItemAbility.AGILITY);
            AgilityBar.AddEnergy(player.Agility, player.EnhanceAgility, enhanceSpeed, agilityMax);

            int enhanceMental = GetEnhanceValue(EnhanceItemAbility.MENTAL);
            MentalBar.AddEnergy(player.Mental, player.EnhanceMental, enhanceMental, mentalMax);
        }
        else
        {
            EaterBtn.interactable = false;
            GrantBounceBtn1.interactable = false;
            GrantBounceBtn2.interactable = false;

            ContactBar.Clear();
            PowerBar.Clear();
            AgilityBar.Clear();
            MentalBar.Clear();
        }
    }

    private void CheckCanGrantBounce(PlayerDB player)
    {
        // Bounce is offered only when at least one of the four abilities holds a positive granted
        // enhancement.
        if (player.EnhanceContact > 0
           || player.EnhancePower > 0
           || player.EnhanceAgility > 0
           || player.EnhanceMental > 0)
        {
            GrantBounceBtn1.interactable = true;
            GrantBounceBtn2.interactable = true;
        }
        else
        {
            GrantBounceBtn1.interactable = false;
            GrantBounceBtn2.interactable = false;
        }
    }

    /// <summary>
    /// Inserts or overwrites the count for the item, including 0, and then refreshes the bars so
    /// the pending gain is shown at once.
    /// </summary>
    public void SetUsedItemNum(int itemId, int num)
    {
        if (_usedItem.ContainsKey(itemId))
        {
            _usedItem[itemId] = num;
        }
        else
        {
            _usedItem.Add(itemId, num);
        }
        UpdateEnhanceInfo();
    }

    public int GetUsedItemNum(int itemId)
    {
        if (_usedItem.ContainsKey(itemId))
        {
            return _usedItem[itemId];
        }
        return 0;
    }

    public bool IsSelectItem()
    {
        // True as soon as any picked item has a positive count. Entries set back to 0 do not
        // count.
        foreach (var key in _usedItem)
        {
            if (key.Value > 0) { return true; }
        }
        return false;
    }

    /// <summary>
    /// 自動累加該資源類型道具
    /// </summary>
    public void AutoSelect(int abilityType = 0)
    {
        // Requires a loaded card. Picks are reset, then each owned item id is filled to the most
        // copies that still fit under its ability cap. An abilityType of 0 or less accepts every
        // ability, and a positive value accepts only items whose AbilityId matches.
        var player = (PlayerDB)EaterCard.PlayerInfo;
        if (player == null) { return; }
        _usedItem.Clear();
        
        var itemList = Datas.UserData.GetEnhanceItemIds();
        if (itemList == null) { return; }
        
        // Sorting ascending and then reversing visits ids from highest to lowest. Each
        // SetUsedItemNum raises the pending total that GetMaxCanAddNumber sees, so earlier ids
        // claim the remaining room first.
        itemList.Sort();
        itemList.Reverse();
        for (int i = 0; i < itemList.Count; i++)
        {
            int maxCanAddNumber = GetMaxCanAddNumber(itemList[i]);
            var enhanceItem = new EnhanceItemBase(itemList[i]);
            if (maxCanAddNumber > 0)
            {
                if (abilityType <= 0 || abilityType == enhanceItem.AbilityId)
                {
                    SetUsedItemNum(itemList[i], maxCanAddNumber);
                }
            }
        }
    }
    public void CancelAutoSelect()
    {
        // Drops every pick and redraws the bars with no pending gain.
        _usedItem.Clear();
        UpdateEnhanceInfo();
    }

    public bool CanAddNumber(int itemId)
    {
        // True when at least one more copy of the item fits under its cap.
        return GetMaxCanAddNumber(itemId) != 0;
    }

    public int GetMaxCanAddNumber(int itemId)
    {
        // Returns 0 without a card. The starting total is the pending gain from every picked item
        // of the same ability plus what is already granted. The loop then adds one item's mete per
        // owned copy and counts copies while the total stays at or under the cap. Example: cap
        // 100, granted 60, pending 20, mete 10, owned 5 gives totals 90 and 100 (count 2), then
        // 110 stops the loop, so the result is 2.
        var player = (PlayerDB)EaterCard.PlayerInfo;
        if (player == null) { return 0; }
        var item = new EnhanceItemDB(itemId, Datas.UserData.GetEnhanceItemNum(itemId));
        int targetEnhance = GetEnhanceValue(item.Ability);
        // Abilities outside the four listed cases add no granted value.
        switch (item.Ability)
        {
            case EnhanceItemAbility.CONTACT: targetEnhance += player.EnhanceContact; break;
            case EnhanceItemAbility.POWER: targetEnhance += player.EnhancePower; break;
            case EnhanceItemAbility.AGILITY: targetEnhance += player.EnhanceAgility; break;
            case EnhanceItemAbility.MENTAL: targetEnhance += player.EnhanceMental; break;
        }

        int count = 0;
        for (int i = 0; i < item.Number; i++)
        {
            targetEnhance += item.Mete;
            if (targetEnhance > GetMaxEnhance(item.Ability))
            {
                break;
            }
            count++;
        }
        return count;
    }

    public bool CanSubNumber(EnhanceItemObj script)
    {
        return true;
    }

    public void OnGrant()
    {
        // Button entry point that runs Grant as a coroutine.
        CoroutineEx.StartCoroutine(this.Grant());
    }

    /// <summary>
    /// 寶物授予
    /// SendRID122
    /// </summary>
    public IEnumerator Grant()
    {
        // Sends every positive pick as an [itemId, count] pair under the card's player id. On
        // success it applies the returned items to local data, adds the negation of each returned
        // item's mete times number to that ability, and clears picks. It then redraws, tells
        // listeners, and plays the effect with the per-ability totals. Any other status shows a
        // message chosen by status.
        DebugEx.Log("SendRID122 : 寶物授予");

        var player = (PlayerDB)EaterCard.PlayerInfo;
        if (player == null) { DebugEx.LogError("EaterCard is Null"); yield break; }
        var eaterPlayerId = player.PlayerId;
        // A JSON array of pairs. For example, picks {5:3, 7:0} send [[5,3]], because zero counts
        // are left out.
        var items = new Json();
        items.IsArray = true;
        foreach (var data in _usedItem)
        {
            if (data.Value > 0)
            {
                var item = new Json();
                item.IsArray = true;
                item[0] = data.Key;
                item[1] = data.Value;
                items.AddItem(item);
            }
        }
        var req = new RID122Request(eaterPlayerId, items);
        yield return NetManager.Send(req);
        // A null result ends the routine after logging, with no message shown and picks left as
        // they were.
        if (req.Result == null) { DebugEx.LogError("rid122 is NULL"); yield break; }

        DebugEx.Log("收到rid122回傳資料: status:", req.Status, "data:", req.Result.ToString());
        //寶物授予資料
        if (req.Status == RID122Request.RID122_STATUS.Success)
        {
            // One slot per EnhanceItemAbility name, indexed by showing order so slot i lines up
            // with the effect's Tip i text.
            var mete = new int[Enum.GetNames(typeof(EnhanceItemAbility)).Length];
            var enhanceItems = ResourceManager.AddResourceItemsFromServer(req.Result);
            foreach (EnhanceItemDB enhanceItem in enhanceItems)
            {
                Datas.PlayerData.AddPlayerAbility(eaterPlayerId, enhanceItem.Ability, (-1) * enhanceItem.Mete * enhanceItem.Number);
                mete[AbiliteEnumToShowingOrder(enhanceItem.Ability)] += (-1)*enhanceItem.Mete * enhanceItem.Number;
            }
            // Picks are cleared before the redraw so the bars show only the newly stored
            // enhancement, not the same gain counted twice.
            _usedItem.Clear();
            Datas.PlayerData.UpdateCardInfo(eaterPlayerId);
            UpdateEnhanceInfo();
            GrantEvent.DispatchCallback(GrantEventType.SELECT_ITEM);

            // The routine is kept so RemoveEffect can stop it if the user cancels or the stage
            // hides before it ends.
            _effectRoutine = ShowUseEffect(mete);
            StartCoroutine(_effectRoutine);
        }
        else
        {
            // A status outside the listed cases passes an empty string to the error display.
            string error = string.Empty;
            switch (req.Status)
            {
                case RID122Request.RID122_STATUS.InputError: error = "輸入資料錯誤"; break;
                case RID122Request.RID122_STATUS.NoCard: error = "該卡片不存在"; break;
                case RID122Request.RID122_STATUS.ItemNotEnough: error = "寶物數量不足"; break;
                case RID122Request.RID122_STATUS.MaxEnhance: error = "已達強化上限，無法授予"; break;
                case RID122Request.RID122_STATUS.FertilizerCantGrant: error = "肥料卡不能授予"; break;
                case RID122Request.RID122_STATUS.GrantError: error = "欲強化卡在訓練所or遠征中"; break;
            }

            MainControl.ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 寶物沒收訊息
    /// </summary>
    public void OnGrantBounce(ResourceItemType type)
    {
        // Button entry point that runs GrantBounce as a coroutine.
        CoroutineEx.StartCoroutine(this.GrantBounce(type));
    }

    /// <summary>
    /// 寶物沒收
    /// SendRID124
    /// </summary>
    public IEnumerator GrantBounce(ResourceItemType type)
    {
        DebugEx.Log("SendRID124 : 寶物沒收");

        var player = (PlayerDB)EaterCard.PlayerInfo;
        if (player == null) { DebugEx.LogError("EaterCard is Null"); yield break; }
        // On success the server's returned resources are applied, every ability enhancement of the
        // player is cleared locally, picks are dropped, and the card and bars are redrawn.
        var eaterPlayerId = player.PlayerId;

        // GOLD is sent as 1 and every other resource type as 0.
        RID124Request req = new RID124Request(eaterPlayerId, type == ResourceItemType.GOLD ? 1 : 0);
        yield return NetManager.Send(req);
        if (req.Result == null ) { DebugEx.LogError("rid124 is NULL"); yield break; }

        DebugEx.Log("收到rid124回傳資料: status:", req.Status, "data:", req.Result.ToString());
        if (req.Status == RID124Request.RID124_STATUS.Success)
        {
            ResourceManager.AddResourceItemsFromServer(req.Result);
            Datas.PlayerData.ClearPlayerAbility(eaterPlayerId);
            _usedItem.Clear();
            Datas.PlayerData.UpdateCardInfo(eaterPlayerId);
            UpdateEnhanceInfo();
            GrantEvent.DispatchCallback(GrantEventType.SELECT_ITEM);
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case RID124Request.RID124_STATUS.NoResponse: error = "無此卡本資料"; break;
                case RID124Request.RID124_STATUS.NoBounce: error = "此卡片無寶物"; break;
                case RID124Request.RID124_STATUS.MoneyNotEnough: error = "金錢不足"; break;
                case RID124Request.RID124_STATUS.BounceFailed: error = "欲強化卡在訓練所or遠征中"; break;
            }

            MainControl.ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 取得該能力提升的數值
    /// </summary>
    private int GetEnhanceValue(EnhanceItemAbility type)
    {
        // Sums count times mete over picked items of the given ability. For example, CONTACT items
        // with mete 5 ×3 and mete 10 ×1 give 25.
        int number = 0;
        foreach (var key in _usedItem)
        {
            var itemBase = new EnhanceItemBase(key.Key);
            if (type == itemBase.Ability)
            {
                number += (key.Value * itemBase.Mete);
            }
        }
        return number;
    }

    /// <summary>
    /// 能強化的上限
    /// </summary>
    private int GetMaxEnhance(EnhanceItemAbility type)
    {
        // The cap is 0 with no card. Otherwise it is a shared base value, from GetUpgradePoint at
        // the level GetMaxBornLevel(1) returns, plus the player's config value for that ability,
        // multiplied by the grant ratio for the player's Born, then truncated. Example: base 50,
        // config 30, ratio 1.5 gives 120. An ability outside the four cases gives 0.
        if (EaterCard.PlayerInfo == null) { return 0; }
        var player = (PlayerDB)EaterCard.PlayerInfo;
        double initial = SBSettings.Const.GetUpgradePoint(1, SBSettings.Const.GetMaxBornLevel(1));
        double targetMax = 0.0f;
        switch (type)
        {
            case EnhanceItemAbility.CONTACT: targetMax = initial + player.ConfigContact; break;
            case EnhanceItemAbility.POWER: targetMax = initial + player.ConfigPower; break;
            case EnhanceItemAbility.AGILITY: targetMax = initial + player.ConfigAgility; break;
            case EnhanceItemAbility.MENTAL: targetMax = initial + player.ConfigMental; break;
        }
        targetMax *= SBSettings.Const.GetGrantRatio(player.Born);
        return (int)targetMax;
    }

    /// <summary>
    /// 取得寶物取回的價格
    /// </summary>
    public int GetBounceCost(ResourceItemType type)
    {
        // Cost is the sum of the four granted enhancements times a per-currency factor from
        // settings, rounded up. Example: 10+20+0+5 = 35 with factor 0.5 gives 17.5, which rounds
        // to 18. Types other than GOLD and MONEY cost 0. Convert.ToInt16 throws OverflowException
        // if the rounded value exceeds 32767.
        if (EaterPlayer == null) { return 0; }
        int targetMax = EaterPlayer.EnhanceContact + EaterPlayer.EnhancePower + EaterPlayer.EnhanceAgility + EaterPlayer.EnhanceMental;
        switch (type)
        {
            case ResourceItemType.GOLD: return Convert.ToInt16(Math.Ceiling(targetMax * SBSettings.Const[4355].Value.FloatValue));
            case ResourceItemType.MONEY: return Convert.ToInt16(Math.Ceiling(targetMax * SBSettings.Const[4353].Value.FloatValue));
        }
        return 0;
    }

    /// <summary>
    /// 授予後的特效
    /// </summary>
    private IEnumerator ShowUseEffect(int[] mete)
    {
        int total = 0;
        // Spawns one effect copy as a child. Each ability slot fills its Tip text from the string
        // setting at 412 plus the slot index, or hides the text when that slot's change is 0. The
        // effect is destroyed after 1.2 seconds.
        AudioManager.Play(GiveSound, AudioKind.SOUND);
        var effect = gameObject.ExAddChild(UseEffect);
        for (int i = 0; i < mete.Length; i++)
        {
            var txt = effect.transform.ExBindComponent<Text>("Container/Tip" + i);
            if (mete[i] == 0)
            {
                txt.gameObject.SetActive(false);
            }
            else
            {
                txt.gameObject.SetActive(true);
                txt.text = string.Format(SBSettings.String[412 + i].Msg, mete[i]);
                total++;
            }
        }
        effect.SetActive(true);
		// Stored so RemoveEffect can destroy the effect before the wait ends.
		_effectShowing = effect;
        yield return new WaitForSeconds(1.2f);
        // Unity's overloaded null check is true for an object RemoveEffect already destroyed, so a
        // second Destroy is skipped.
        if (effect != null) { Destroy(effect); }     
    }

	private void RemoveEffect()
	{
        // The routine is stopped first so it cannot resume after the effect is gone.
        if (_effectRoutine != null) { StopCoroutine(_effectRoutine); }
		if (_effectShowing != null) { Destroy(_effectShowing); }
	}

    /// <summary>
    /// 0:技巧 1:力量 2:敏捷 3:精神
    /// </summary>
    private int AbiliteEnumToShowingOrder(EnhanceItemAbility ability)
    {
        // Gives the slot order that the mete array and Tip texts use. Any ability not listed falls
        // into slot 0.
        switch (ability)
        {
            case EnhanceItemAbility.MENTAL: return 3;
            case EnhanceItemAbility.CONTACT: return 0;
            case EnhanceItemAbility.AGILITY: return 2;
            case EnhanceItemAbility.POWER: return 1;
        }
        return 0;
    }

    /// <summary>
    /// 顯示授予主畫面
    /// </summary>
    public static IEnumerator Show(string selectPlayerId = "")
    {
        // A loading mask covers the async stage load. Once the stage is up, the grant tutorial
        // opens if the user has not yet done that step.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.GrantController));
        NetLoadMaskObj.Instance.HideMask();
        if (!Datas.UserData.hasTutorialStep(TutorialStep.GOVERNMENT_GRANT_EXPLAIN))
            GuideController.goTeachUI(TutorialStep.GOVERNMENT_GRANT_EXPLAIN, SID.GrantController);
    }
}
