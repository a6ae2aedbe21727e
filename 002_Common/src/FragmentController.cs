/*
 * Runs the chip collection screen. It shows the gold, silver and gold-glove universal chip counts,
 * lists player chips under one of four filters, and sends exchange requests to the server.
 * AwakeStage binds the child stages, subscribes to ChipData count events, fills the labels,
 * restores the saved "can exchange" toggle and selects the silver filter. It then hides the screen
 * until ShowStage runs. The filter handlers store _currentFilter and call ShowChip, which
 * refreshes the highlights, the empty-state panel, the list and the side panels. An exchange goes
 * through SelectChipInfo, the confirmation stage and the Change coroutine, which applies the
 * server result and refreshes the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common.Data;
using Common.Chip;
using Common.Players.Enums;
using Common.Settings;
using Engine.Stage;
using Engine.Resource;
using Engine.Net;

/// <summary>
/// Builds on SelectPanel: the IDs given to SetItemList come back through ResetItem, one for each
/// list entry.
/// </summary>
public class FragmentController : SelectPanel
{
    /// <summary>
    /// The numeric values are fixed explicitly. GOLD_GLOVE has no chip list; it only switches
    /// highlights and panels.
    /// </summary>
    public enum FragmentFilter
    {
        SILVER = 0,
        GOLD = 1,
        GOD = 2,
        GOLD_GLOVE = 3,
    }

    [Comment("兌換Top",CommentType.Info)]
    public BaseStage FragmentTop;
    [Comment("兌換訊息", CommentType.Info)]
    public BaseStage FragmentChangeMsg;

    [Comment("金萬用碎片資訊介面", CommentType.Info)]
    public GameObject GoldUniversalChipPanel;
    [Comment("銀萬用碎片資訊介面", CommentType.Info)]
    public GameObject SilverUniversalChipPanel;
    [Comment("金萬用碎片資訊", CommentType.Info)]
    public Text GoldUniversalChipInfo;
    [Comment("銀萬用碎片資訊", CommentType.Info)]
    public Text SilverUniversalChipInfo;
    [Comment("金手套碎片資訊", CommentType.Info)]
    public Text GoldGloveChipInfo;
    [Comment("可兌換按鈕", CommentType.Info)]
    public Toggle FilterCanChangeTog;
    [Comment("金手套兌換按鈕", CommentType.Info)]
    public GrayButtonWithChildren GoldGloveChangeBtn;


    [Comment("篩選\"銀將(選取中)\"", CommentType.Info)]
    public GameObject ShowSilver;
    [Comment("篩選\"金將(選取中)\"", CommentType.Info)]
    public GameObject ShowGold;
    [Comment("篩選\"神獸(選取中)\"", CommentType.Info)]
    public GameObject ShowGod;
    [Comment("篩選\"金手套(選取中)\"", CommentType.Info)]
    public GameObject ShowGoldGlove;

    [Comment("球員碎片介面", CommentType.Info)]
    public GameObject PlayerChipPanel;
    [Comment("金手套碎片介面", CommentType.Info)]
    public GameObject GoldenGlovesChipPanel;
    [Comment("無收集碎片介面", CommentType.Info)]
    public GameObject NoChipPanel;

    /// <summary>
    /// The filter chosen last. OnFilterCanChange and a successful Change reuse it to refresh the
    /// list in place.
    /// </summary>
    private FragmentFilter _currentFilter;
    /// <summary>
    /// When true, GetChipList drops every chip whose CanChange() is false. The value is saved to
    /// PlayerPrefs as 1 or 0.
    /// </summary>
    private bool _isFilterCanChange;
    /// <summary>
    /// Stays false until AwakeStage has finished setting FilterCanChangeTog.isOn. Until then
    /// OnFilterCanChange returns early, so a value-changed callback raised during setup neither
    /// saves the flag nor refreshes the list.
    /// </summary>
    private bool toggleFlag;

    /// <summary>
    /// The chip picked for exchange. OnSendChangeChipMessage sets it, Change reads its CardId, and
    /// it is cleared on cancel or on a successful exchange.
    /// </summary>
    public ChipDB SelectChipInfo { get; private set; }

    public override void AwakeStage()
    {
        // The null checks below only log. A missing reference still causes a failure later, when
        // it is used.
        base.AwakeStage();
        //========================init Component==========
        if (GoldUniversalChipPanel == null)
        {
            DebugEx.LogError("FragmentController : GoldUniversalChipPanel is Not Find");
        }
        if (SilverUniversalChipPanel == null)
        {
            DebugEx.LogError("FragmentController : SilverUniversalChipPanel is Not Find");
        }
        if (GoldUniversalChipInfo == null)
        {
            DebugEx.LogError("FragmentController : GoldUniversalChipInfo is Not Find");
        }
        if (SilverUniversalChipInfo == null)
        {
            DebugEx.LogError("FragmentController : SilverUniversalChipInfo is Not Find");
        }
        if (GoldGloveChipInfo == null)
        {
            DebugEx.LogError("FragmentController : GoldGloveChipInfo is Not Find");
        }
        if (FilterCanChangeTog == null)
        {
            DebugEx.LogError("FragmentController : FilterCanChangeTog is Not Find");
        }
        if (ShowSilver == null)
        {
            DebugEx.LogError("FragmentController : ShowSilver is Not Find");
        }
        if (ShowGold == null)
        {
            DebugEx.LogError("FragmentController : ShowGold is Not Find");
        }
        if (ShowGod == null)
        {
            DebugEx.LogError("FragmentController : ShowGod is Not Find");
        }
        if (ShowGoldGlove == null)
        {
            DebugEx.LogError("FragmentController : ShowGoldGlove is Not Find");
        }
        if (PlayerChipPanel == null)
        {
            DebugEx.LogError("FragmentController : PlayerChipPanel is Not Find");
        }
        if (GoldenGlovesChipPanel == null)
        {
            DebugEx.LogError("FragmentController : GoldenGlovesChipPanel is Not Find");
        }
        
        // Registers the two child stages under their SIDs so that StageManager can show, hide and
        // destroy them by ID.
        StageManager.BindStage(SID.FragmentTop, FragmentTop);
        StageManager.BindStage(SID.FragmentChangeMsg, FragmentChangeMsg);

        //=================addEventListener==========
        Datas.ChipData.ChipEvent.AddCallback(UpdateChipData.Event.UpdateChipDataType.GOLD_CHIP, OnUpdateGoldUniversalChip);
        // Each chip-count event refreshes its matching label. EndStage removes these three
        // callbacks.
        Datas.ChipData.ChipEvent.AddCallback(UpdateChipData.Event.UpdateChipDataType.SILVER_CHIP, OnUpdateSilverUniversalChip);
        Datas.ChipData.ChipEvent.AddCallback(UpdateChipData.Event.UpdateChipDataType.GOLD_GLOVE_CHIP, OnUpdateGoldGloveChip);
        //=================end addEventListener==========
        
        UpdateSilverUniversalChip();
        // Fills the labels once with the current counts, because the callbacks only fire on later
        // changes.
        UpdateGoldUniversalChip();
        UpdateGoldGloveChip();

        // The saved value defaults to 0, which gives false. Convert.ToBoolean turns any nonzero
        // int into true.
        _isFilterCanChange = Convert.ToBoolean(PlayerPrefs.GetInt(PlayerPrefsName.ChipCanChangeFlag, 0));
        FilterCanChangeTog.isOn = _isFilterCanChange;
        // This must come after _isFilterCanChange is read, because GetChipList applies that flag
        // when building the first list.
        OnShowSilverChip();

        toggleFlag = true;
        //========================init Component==========
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Brings the screen to the front before showing it.
        gameObject.transform.ExSetHighestOrder();
        gameObject.SetActive(true);
        MainControl.LogScreen(SID.FragmentController.ToString());
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();

        // Balances the three AddCallback calls from AwakeStage, so no handler remains on ChipData
        // after the stage ends.
        Datas.ChipData.ChipEvent.RemoveCallback(UpdateChipData.Event.UpdateChipDataType.GOLD_CHIP, OnUpdateGoldUniversalChip);
        Datas.ChipData.ChipEvent.RemoveCallback(UpdateChipData.Event.UpdateChipDataType.SILVER_CHIP, OnUpdateSilverUniversalChip);
        Datas.ChipData.ChipEvent.RemoveCallback(UpdateChipData.Event.UpdateChipDataType.GOLD_GLOVE_CHIP, OnUpdateGoldGloveChip);
    }

    public override IEnumerator HideStage()
    {
        // Destroys the child stages and this stage rather than hiding them, so the next Show goes
        // through AddStageAsync again.
        StageManager.DestoryStage(SID.FragmentTop);
        StageManager.DestoryStage(SID.FragmentChangeMsg);
        StageManager.DestoryStage(SID.FragmentController);
        yield break;
    }

    #region update UI

    public void OnUpdateGoldUniversalChip(object[] param)
    {
        UpdateGoldUniversalChip();
    }

    private void UpdateGoldUniversalChip()
    {
        GoldUniversalChipInfo.text = Datas.ChipData.GoldCount.ToString();
    }

    private void OnUpdateSilverUniversalChip(object[] param)
    {
        UpdateSilverUniversalChip();
    }


    private void UpdateSilverUniversalChip()
    {
        SilverUniversalChipInfo.text = Datas.ChipData.SilverCount.ToString();
    }

    private void OnUpdateGoldGloveChip(object[] param)
    {
        UpdateGoldGloveChip();
    }

    private void UpdateGoldGloveChip()
    {
        // The required gold-glove count comes from a settings constant. For example, 7 held with
        // 10 needed shows "7 / 10" and disables the exchange button; 10 or more enables it.
        int needCount = SBSettings.Const[55].Value.IntValue;
        GoldGloveChipInfo.text = string.Format("{0} / {1}", Datas.ChipData.GoldGloveCount, needCount);
        GoldGloveChangeBtn.EnableButton = Datas.ChipData.GoldGloveCount >= needCount ? true : false;
    }

    protected override void ResetItem(GameObject obj, int itemID)
    {
        // Entries without a ChipObj are skipped. Otherwise a fresh ChipDB is built from the ID and
        // its current count on every reset.
        ChipObj minCard = obj.GetComponent<ChipObj>();
        if (minCard != null)
        {
            ChipDB chipInfo = new ChipDB(itemID, Datas.ChipData.GetChipCount(itemID));
            minCard.ResetCard(chipInfo);
        }
    }

    #endregion

    #region ShowChip
    public void OnShowSilverChip()
    {
        _currentFilter = FragmentFilter.SILVER;
        ShowChip(_currentFilter);
    }

    public void OnShowGoldChip()
    {
        _currentFilter = FragmentFilter.GOLD;
        ShowChip(_currentFilter);
    }

    public void OnShowGodChip()
    {
        _currentFilter = FragmentFilter.GOD;
        ShowChip(_currentFilter);
    }

    public void OnShowGoldGloveChip()
    {
        _currentFilter = FragmentFilter.GOLD_GLOVE;
        ShowChip(_currentFilter);
    }

    private void ShowChip(FragmentFilter filter)
    {
        // Turns off all four highlights, then turns on the one matching the filter.
        ShowSilver.SetActive(false);
        ShowGold.SetActive(false);
        ShowGod.SetActive(false);
        ShowGoldGlove.SetActive(false);
        switch (filter)
        {
            case FragmentFilter.SILVER:
                ShowSilver.SetActive(true);
                break;
            case FragmentFilter.GOLD:
                ShowGold.SetActive(true);
                break;
            case FragmentFilter.GOD:
                ShowGod.SetActive(true);
                break;
            case FragmentFilter.GOLD_GLOVE:
                ShowGoldGlove.SetActive(true);
                break;
        }

        // UpdateChip runs updateNoChipUI again for list filters, so the toggle path through
        // OnFilterCanChange also refreshes the empty-state panel.
        updateNoChipUI(filter);
        UpdateChip(filter);
        UpdateChipKindPanel(filter);
    }

    private void updateNoChipUI(FragmentFilter filter)
    { 
        // Both images start hidden. Silver and gold use Img_Chip and god uses Img_Chip2; the
        // gold-glove filter never shows the empty panel because GetChipList returns no entries for
        // it.
        NoChipPanel.SetActive(false);
        NoChipPanel.transform.FindChild("Img_Chip2").gameObject.SetActive(false);
        NoChipPanel.transform.FindChild("Img_Chip").gameObject.SetActive(false);
        IList<int> chipList = GetChipList(filter);
        switch (filter)
        {
            case FragmentFilter.SILVER:
            case FragmentFilter.GOLD:
                if (chipList.Count == 0)
                {
                    NoChipPanel.SetActive(true);
                    NoChipPanel.transform.FindChild("Img_Chip").gameObject.SetActive(true);
                }
                break;
            case FragmentFilter.GOD:
                if (chipList.Count == 0)
                {
                    NoChipPanel.SetActive(true);
                    NoChipPanel.transform.FindChild("Img_Chip2").gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    private void UpdateChip(FragmentFilter filter)
    {
        switch (filter)
        {
            case FragmentFilter.SILVER:
            case FragmentFilter.GOLD:
            case FragmentFilter.GOD:
                // Rebuilds the list from the filtered IDs. GOLD_GLOVE leaves the list unchanged
                // and relies on its own panel.
                SetItemList(GetChipList(filter), 0);
                updateNoChipUI(filter);
                break;
            case FragmentFilter.GOLD_GLOVE:
                break;
        }
    }

    private void UpdateChipKindPanel(FragmentFilter filter)
    {
        // Silver and gold each show their universal-chip panel together with the player chip
        // panel. God shows only the player chip panel. Gold glove shows only its own panel.
        GoldUniversalChipPanel.SetActive(false);
        SilverUniversalChipPanel.SetActive(false);
        PlayerChipPanel.SetActive(false);
        GoldenGlovesChipPanel.SetActive(false);
        switch (filter)
        {
            case FragmentFilter.SILVER:
            case FragmentFilter.GOLD:
            case FragmentFilter.GOD:
                if (filter == FragmentFilter.SILVER)
                {
                    SilverUniversalChipPanel.SetActive(true);
                }
                else if(filter == FragmentFilter.GOLD)
                {
                    GoldUniversalChipPanel.SetActive(true);                
                }
                PlayerChipPanel.SetActive(true);
                break;
            case FragmentFilter.GOLD_GLOVE:
                GoldenGlovesChipPanel.SetActive(true);
                break;
        }
    }

    IList<int> GetChipList(FragmentFilter filter)
    {
        // IDs arrive as strings and are parsed with Convert.ToInt32, which throws FormatException
        // on a non-numeric key. Output keeps the order of GetChipIDs.
        string[] allKeys = Datas.ChipData.GetChipIDs();
        IList<int> outputList = new List<int>();
        for (int i = 0; i < allKeys.Length; ++i)
        {
            int chipID = Convert.ToInt32(allKeys[i]);
            ChipDB chipInfo = new ChipDB(chipID, Datas.ChipData.GetChipCount(chipID));
            
            //碎片數量不可能小於0
            if (chipInfo.Chip <= 0 && chipInfo.UniChip <= 0)
            {
                continue;
            }
            //可兌換FLAG判斷
            if (_isFilterCanChange && !chipInfo.CanChange())
            {
                continue;
            }
            //碎片總數為零
            if (chipInfo.Count == 0)
            {
                continue;
            }

            // Silver and gold accept FIELDER or type 0 with the matching quality. God accepts any
            // DUCK regardless of quality. GOLD_GLOVE has no case here and always gets an empty
            // list.
            switch (filter)
            {
                case FragmentFilter.SILVER:
                    if (chipInfo.Type == PlayerType.FIELDER || chipInfo.Type == 0)
                    {
                        if (chipInfo.Quality == PlayerQuality.SILVER)
                        {
                            outputList.Add(chipID);
                        }
                    }
                    break;
                case FragmentFilter.GOLD:
                    if (chipInfo.Type == PlayerType.FIELDER || chipInfo.Type == 0)
                    {
                        if (chipInfo.Quality == PlayerQuality.GOLD)
                        {
                            outputList.Add(chipID);
                        }
                    }
                    break;
                case FragmentFilter.GOD:
                    if (chipInfo.Type == PlayerType.DUCK)
                    {
                        outputList.Add(chipID);
                    }
                    break;
            }
        }
        return outputList;
    }

    #endregion

    //顯示技可卡片大圖
    private void OnSendLongPressCardMessage(object[] param)
    {
        // param[0] must be a MinCard. The large card view receives the panel's current _itemList
        // together with that card's ID.
        MinCard tempMinCard = (MinCard)param[0];

        CoroutineEx.StartCoroutine(BigCardPanel.ShowByCId(_itemList, tempMinCard.Info.CardId));
    }

    public void OnFilterCanChange()
    {
        // Ignores changes until AwakeStage has finished.
        if (!toggleFlag) return;
        _isFilterCanChange = FilterCanChangeTog.isOn;
        // Saves the flag that AwakeStage reads back on the next open.
        PlayerPrefs.SetInt(PlayerPrefsName.ChipCanChangeFlag, _isFilterCanChange ? 1 : 0);
        // Only the list and its empty state refresh. The highlights and side panels stay as they
        // are.
        UpdateChip(_currentFilter);
    }

    public void OnSendChangeChipMessage(object[] param)
    {
        // param[0] must be a ChipDB. It is held here so that Change can read it after the
        // confirmation closes.
        SelectChipInfo = (ChipDB)param[0];
        CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.FragmentChangeMsg, null));
    }

    public void OnCancelChange()
    {
        SelectChipInfo = null;
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.FragmentChangeMsg));


    }

    public void OnChange(int usedChipNum, int usedUniversalChipNum)
    {
        // Closes the confirmation and starts the exchange coroutine without waiting for the hide
        // to finish.
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.FragmentChangeMsg));
        CoroutineEx.StartCoroutine(Change(usedChipNum, usedUniversalChipNum));
    }

    private IEnumerator Change(int usedChipNum, int usedUniversalChipNum)
    {
        DebugEx.Log("SendRID572 : 兌換");
        // Requires SelectChipInfo to be set. The request carries only its card ID.
        RID572Request req = new RID572Request(SelectChipInfo.CardId);
        yield return NetManager.Send(req);

        // With no result, the coroutine logs and stops. No message is shown and SelectChipInfo
        // stays set.
        if (req.Result == null)
        {
            DebugEx.LogError("rid572 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid572回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // The "pay" items are applied first, then the "get" items. The first item received is
            // the one shown in the reward panel.
            ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
            IResourceItem[] getCard = ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
            SelectChipInfo = null;
            StartCoroutine(DrawRewardPanel.Show(getCard[0]));
            UpdateChip(_currentFilter);
        }
        else
        {
            // Status 11 and 12 map to fixed messages. Any other nonzero status passes an empty
            // string to ShowNetErrorMsg.
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "碎片不足";
                    break;
                case 12:
                    error = "無此交換球員";
                    break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
    }

    public void OnChangeGoldGlove()
    {
        CoroutineEx.StartCoroutine(ChangeGoldGlove());
    }

    private IEnumerator ChangeGoldGlove()
    {
        DebugEx.Log("SendRID573 : 兌換金手套");
        RID573Request req = new RID573Request();
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid573 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid573回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // On success only the "change" items from the reply are applied to local resources.
            ResourceManager.AddResourceItemsFromServer(req.Result["change"]);
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "碎片不足";
                    break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
    }


    public static IEnumerator Show()
    {
        // The loading mask covers the asynchronous stage creation and is removed once it
        // completes.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.FragmentController, null));
        NetLoadMaskObj.Instance.HideMask();
    }

    public void OnClickTip()
    {
        // Shows the help text from string setting 60008 at a fixed offset, attached to this
        // stage's object.
        TipManager.ShowTip(Tip.TipID.NormalTip, SBSettings.String[60008].Msg, new Vector3(-210f, 325f, 0f), gameObject);
    }
}
