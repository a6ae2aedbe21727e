/*
 * Lists the card packs currently on sale, grouped by currency, in a paging scroll view, and sends
 * draw requests for them. ShowStage first loads the on-sale packs from the server (RID180) into
 * _cardPackAllMalls, and everything else reads that dictionary. It then either opens the page of a
 * given pack ID or hands a currency choice to Tokens. ChangeMallType and IntoMallPageByID filter
 * the dictionary into _cardPackList, whose indexes are the scroll page numbers; OnScrollEvent
 * fills the three recycled panels from it. Draws go through the static DrawCard coroutine (RID55),
 * and returning to the app re-requests RID180 to refresh each pack's remaining shelf time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Engine.Net;
using Engine.Resource;
using Engine.Stage;
using Engine.Utility;
using static Common.Data.Datas;
using Common.Players;
using Common.Settings;
using Common.Mall;
using Guide;

public class CardPackController : BaseStage
{
    /// <summary>
    /// Created on first access. The same instance is passed to every MallDB built in
    /// GetShelvesPack, and CardPackObj subscribes to it, so pack updates reach the pages through
    /// this one object.
    /// </summary>
    private CardPackEvent _event;
    public CardPackEvent Event
    {
        get
        {
            if (_event == null)
            {
                _event = new CardPackEvent();
            }
            return _event;
        }
    }
    
    protected ScrollViewPage_SomeItem _scrollViewPage;

    /// <summary>
    /// Static, so the chosen currency outlives this stage instance. ShowStage sends it to Tokens,
    /// and GetShelvesPack passes it to Tokens.Initial.
    /// </summary>
    public static ResourceItemType NowItemType = ResourceItemType.GOLD;

    /// <summary>
    /// Static per-currency page index. When ChangeMallType has an entry for the currency it opens
    /// that page instead of computing the highest unlocked pack.
    /// </summary>
    public static Dictionary<ResourceItemType, int> UserPackRecord = new Dictionary<ResourceItemType, int>();

    /// <summary>
    /// Packs of the selected currency, in the enumeration order of _cardPackAllMalls. Index i is
    /// scroll page i.
    /// </summary>
    protected IList<MallDB> _cardPackList;

    /// <summary>
    /// Every on-sale pack, keyed by mall ID. It is replaced by a new dictionary on each ShowStage
    /// before the server fetch.
    /// </summary>
    private IDictionary<int, MallDB> _cardPackAllMalls;
    [HeavyDutyInspector.Comment("卡包Top", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public BaseStage CardPackTop;
    [HeavyDutyInspector.Comment("卡包內容", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public BaseStage CardPackContent;
    [HeavyDutyInspector.Comment("滑動Token", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public TokensScroll Tokens;
    [HeavyDutyInspector.Comment("頁面點點", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public CardPackScrollPointObj ScrollPoint;

    private void Awake()
    {

    }

    public override void AwakeStage()
    {
        
        // If the scroll view is missing, the method returns before binding the child stages and
        // the scroll callback.
        _scrollViewPage = transform.ExBindComponent<ScrollViewPage_SomeItem>("CardPackPanel/ScrollViewPage_SomeItem");
        if (_scrollViewPage == null)
        {
            DebugEx.LogError("CardPackController : ScrollViewPage_SomeItem is Not Find");
            return;
        }

        StageManager.BindStage(SID.CardPackTop, CardPackTop);
        StageManager.BindStage(SID.CardPackContent, CardPackContent);

        _scrollViewPage.AddCallback(OnScrollEvent);
        // Parks the stage off-screen until ShowStage has loaded data and moves it back to zero.
        transform.localPosition = new Vector3(0, 800f, 0);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _cardPackAllMalls = new Dictionary<int, MallDB>();
        // This must finish before anything below runs, because IntoMallPageByID, ChangeMallType
        // and Tokens.Initial all read _cardPackAllMalls.
        yield return CoroutineEx.StartCoroutine(GetShelvesPack());//一定要指進來取卡包，因為其他的Stage都會需要判斷卡包內容

        transform.localPosition = Vector3.zero;
        transform.ExSetHighestOrder();

        // param needs at least one element. When param[0] is set, it is an object[] whose first
        // element is a numeric pack ID, for example { new object[] { "1203" } } opens pack 1203.
        // int.Parse throws on non-numeric text.
        if (param[0] != null)
        {
            object[] temp = (object[])param[0];
            string strID = temp[0].ToString();
            int nID = int.Parse(strID);
            IntoMallPageByID(nID);
        }
        else if (UserData.GuideMissionStep == TutorialStep.MISSION_BUILD518) //如果在酒樓指引 第一步是點求賢，就不需要讀有存在檔案裡的貨幣類型
        {
            Tokens.OnSendChangeCardPackMessage(new object[] { ResourceItemType.JADE4 });
        }
        else
        {
            Tokens.OnSendChangeCardPackMessage(new object[] { NowItemType });
        }
        
        StartCoroutine(MainControl.Instance.HideLoadPage());
        
        // Subscribed on show and removed in HideStage, so restores only refresh times while the
        // stage is live.
        ApplicationEx.OnAppRestore += ResetTimeData;

        MainControl.LogScreen(SID.CardPackController.ToString());
    }

    /// <summary>
    /// 透過 Stage 輸入參數，只接受單一個ID
    /// </summary>
    public void IntoMallPageByID(int ID)
    {
        MallDB _paramMallDB = null;

        // Linear scan with no early exit, so if several packs share the ID, the last one found
        // wins.
        foreach (var _item in _cardPackAllMalls)
        {
            if (_item.Value.ID == ID)
            {
                _paramMallDB = _item.Value;
            }
        }

        // For an unknown ID, the pack area is hidden and _cardPackList keeps its previous
        // contents.
        if (_paramMallDB == null)
        {
            _scrollViewPage.transform.parent.gameObject.SetActive(false);
            DebugEx.LogWarning("查無指定卡包ID:", ID);
            return;
        }
        
        _cardPackList = GetMallsByCurrency(_paramMallDB.Currency);
        
        // The list is built from the same MallDB instances as the dictionary, so the found pack is
        // always present here.
        int _index = _cardPackList.IndexOf(_paramMallDB);

        //先調整Token的資料
        Tokens.IntoCardPackMessageExceptUpdatePage(_paramMallDB.Currency);

        ScrollPoint.InitialPoint(_cardPackList.Count);

        _scrollViewPage.pageNum = _cardPackList.Count;

        _scrollViewPage.ToTargetPage(_index);

        // Paging is switched off when the currency has only one pack.
        _scrollViewPage.Enabled = _cardPackList.Count > 1;

        _scrollViewPage.transform.parent.gameObject.SetActive(true);
    }

    public override void EndStage()
    {
        // Each pack's timer is removed here. The dictionary is null-checked because ShowStage may
        // never have run.
        _scrollViewPage.RemoveCallback(OnScrollEvent);
        if (_cardPackAllMalls != null)
        {
            foreach (var _item in _cardPackAllMalls)
            {
                _item.Value.RemoveTimer();
            }
        }
    }

    public override IEnumerator HideStage()
    {
        // Destroys the controller and both child stages that AwakeStage bound.
        StageManager.DestoryStage(SID.CardPackController);
        StageManager.DestoryStage(SID.CardPackTop);
        StageManager.DestoryStage(SID.CardPackContent);

        ApplicationEx.OnAppRestore -= ResetTimeData;

        yield break;
    }

    public void OnScrollEvent(ScrollViewPageEvent evt)
    {
        switch (evt.State)
        {
            case ScrollViewPageState.GoAssignPage:
            case ScrollViewPageState.GoLastPage:
            case ScrollViewPageState.GoNextPage:

                // The three recycled panels show the previous, current and next pack. At page 0
                // the indexes are -1, 0 and 1; -1 is skipped, so that panel keeps its old content.
                SetCardPackInfo(evt.ScrollItems[0].Panel, evt.CurrentPage - 1);
                SetCardPackInfo(evt.ScrollItems[1].Panel, evt.CurrentPage);
                SetCardPackInfo(evt.ScrollItems[2].Panel, evt.CurrentPage + 1);

                ScrollPoint.SetIndex(evt.CurrentPage);
                break;
        }
    }

    private void SetCardPackInfo(GameObject panel, int index)
    {
        // Out-of-range indexes leave the panel untouched instead of throwing.
        if (index < 0 || index >= _cardPackList.Count)
        {
            return;
        }
        CardPackObj card = panel.GetComponent<CardPackObj>();
        card.ResetCard(_cardPackList[index]);
    }

    /// <summary>
    /// Builds a MallDB from the settings table for every mall ID of each given currency.
    /// Dictionary.Add throws if one ID is listed under two currencies.
    /// </summary>
    private IDictionary<int, MallDB> GetAllMallsFromTable(params ResourceItemType[] currencys)
    {
        IDictionary<int, MallDB> dict = new Dictionary<int, MallDB>();

        for (int i = 0; i < currencys.Length; i++)
        {
            IList<int> MallIDs = SBSettings.Mall.GetIDsByCurrency(currencys[i]);

            for (int j = 0; j < MallIDs.Count; j++)
            {
                dict.Add(MallIDs[j], new MallDB(MallIDs[j]));
            }
        }

        return dict;
    }
    
    /// <summary>
    /// A stable filter: packs keep the dictionary's enumeration order, which sets their page order.
    /// </summary>
    private IList<MallDB> GetMallsByCurrency(ResourceItemType currency)
    {
        IList<MallDB> temp = new List<MallDB>();
        foreach (var _item in _cardPackAllMalls)
        {
            if (_item.Value.Currency == currency)
            {
                temp.Add(_item.Value);
            }
        }
        return temp;
    }
    
    /// <summary>
    /// 固定切回第一張圖
    /// </summary>
    public void ChangeMallType(ResourceItemType currencyType)
    {
        _cardPackList = GetMallsByCurrency(currencyType);

        // With no packs for this currency, the pack area is hidden and the page count is left as
        // it was.
        if (_cardPackList.Count <= 0)
        {
            _scrollViewPage.transform.parent.gameObject.SetActive(false);
            return;
        }
        ScrollPoint.InitialPoint(_cardPackList.Count);

        _scrollViewPage.pageNum = _cardPackList.Count;

        // Uses the saved page when one exists; otherwise opens the highest pack the player has
        // unlocked.
        if (!UserPackRecord.ContainsKey(currencyType))
        {
            _scrollViewPage.ToTargetPage(getUserHighCardPack());
        }
        else
        {
            // 抓取記錄
            _scrollViewPage.ToTargetPage(UserPackRecord[currencyType]);
        }

        _scrollViewPage.Enabled = _cardPackList.Count > 1;

        _scrollViewPage.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Walks _cardPackList from the end and returns the last index whose open-condition string is
    /// empty, or 0 if none is empty. Example: with 4 packs where only 0 and 1 are unlocked, indexes
    /// 3 and 2 return text, 1 returns empty, and the result is 1.
    /// </summary>
    private int getUserHighCardPack()
    {
        int _highCardPack = 0;

        int _Count = _cardPackList.Count;

        for (var _AcTemp = _Count; _AcTemp > 0; _AcTemp--)
        {
            if (CardPackObj.getPackOpenStr(_cardPackList[_AcTemp - 1]) == string.Empty)
            {
                _highCardPack = _AcTemp - 1;
                break;
            }
        }

        return _highCardPack;
    }

    /// <summary>
    /// 接CardPackObj訊息，然後發送RID55
    /// </summary>
    public static void OnSendBuyCardPackMessage(object[] param)
    {
        // param[0] must be a MallDB. When UserData.CheckPacketNum fails, no request is sent.
        MallDB pack = (MallDB)param[0];

        if (!UserData.CheckPacketNum(1))
            return;

        CoroutineEx.StartCoroutine(DrawCard(pack, 1));
    }

    /// <summary>
    /// 接CardPackObj訊息，然後發送RID55
    /// </summary>
    public static void OnSendBuyTenCardPackMessage(object[] param)
    {
        MallDB pack = (MallDB)param[0];

        if (!UserData.CheckPacketNum(10))
            return;

        CoroutineEx.StartCoroutine(DrawCard(pack, 10));
    }

    /// <summary>
    /// 將要跳的卡包的ID，發送到利用ID進入CardPackContentController取得內容顯示內容
    /// </summary>
    public void OnShowCardPackContentMessage(object[] param)
    {
        MallDB pack = (MallDB)param[0];
        // The pack's Items value is the key into the probability form table. A missing entry logs
        // and returns.
        int showID = pack.Items;

        if (SBSettings.ProbabilityForm[showID] == null)
        {
            DebugEx.LogError("沒有對應的總機率編號 : " + showID);
            return;
        }

        // Opens the CardPackContent stage, passing that form's content as its only parameter.
        CoroutineEx.StartCoroutine(StageManager.ShowStage(SID.CardPackContent, new object[] { SBSettings.ProbabilityForm[showID].GetProbabilityFormContent }));
    }

    /// <summary>
    /// RID180 取得上架中的商店資訊
    /// </summary>
    private IEnumerator GetShelvesPack()
    {
        DebugEx.Log("SendRID180 : 取得上架卡包");
        RID180Request req = new RID180Request();
        yield return NetManager.Send(req);
        // A null result stops here, so Tokens is not initialized on this path.
        if (req.Result == null)
        {
            DebugEx.LogError("rid180 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid180回傳資料: status:", req.Status, "data:", req.Result.ToString());
        if (req.Status == 0)
        {
            // Each result row holds the mall ID at [0], and [1] and [2] go to the MallDB
            // constructor; UpdateCardPackTime also treats [2] as the remaining shelf time. IDs
            // already present are skipped.
            for (int i = 0; i < req.Result.Count; i++)
            {
                int mallId = req.Result[i][0].IntValue;
                if (!_cardPackAllMalls.ContainsKey(mallId))
                {
                    _cardPackAllMalls.Add(mallId, new MallDB(mallId, req.Result[i][1].IntValue, req.Result[i][2].IntValue, Event));
                }
            }

            // Tokens is told whether any WAR_FLAG pack is on sale, along with the saved currency.
            Tokens.Initial(this, GetMallsByCurrency(ResourceItemType.WAR_FLAG).Count > 0, NowItemType);
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:// 查無上架資料
                    error = "無活動卡包";
                    break;
            }
            // Status 11 shows its own text; any other failure status shows an empty message.
            MainControl.ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// RID55 抽一個武將     RID：55     送出    { mall_id:購買的卡包編號}
    /// </summary>
    private static IEnumerator DrawCard(MallDB pack, int num)
    {
        DebugEx.Log("SendRID55 : 求賢所抽卡");
        RID55Request req = new RID55Request(pack.ID, num);
        // The mask is hidden right after the send returns, before the result checks, so it also
        // goes away when Result is null.
        NetLoadMaskObj.Instance.ShowAlphaMask();
        yield return NetManager.Send(req);
        NetLoadMaskObj.Instance.HideMask();
        if (req.Result == null)
        {
            DebugEx.LogError("rid55 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid55回傳資料: status:", req.Status, "data:", req.Result.ToString());
        if (req.Status == 0)
        {
            // The "pay" items are applied first. The "normal" items are then added and returned as
            // the drawn cards.
            ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
            IResourceItem[] cards = ResourceManager.AddResourceItemsFromServer(req.Result["normal"]);
            // Exactly one card opens the single-draw panel; any other count, zero included, opens
            // the ten-card panel.
            if (cards.Length == 1)
            {
                CoroutineEx.StartCoroutine(DrawOneCardPanel.Show(cards, pack));
            }
            else
            {
                CoroutineEx.StartCoroutine(DrawTenCardPanel.Show(cards, pack));
            }
        }
        else
        {
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "資料庫查無玩家卡片資料";
                    break;
                case 12:
                    error = "卡包編號不合法";
                    break;
                case 13:
                    // Status 13 shares a settings string with the pack's currency name.
                    error = StringExtension.ExCombineString(SBSettings.String[61508].Msg, pack.CurrencyName);
                    break;
                case 14:
                    error = "武將已達上限";
                    break;
                case 15:
                    error = "其他檢查不合法";
                    break;
                case 16:
                    error = "購買卡包需求等級不符";
                    break;
                case 17:
                    error = "已下架";
                    break;
                case 18:
                    error = "裝備已達上限";
                    break;
            }
            // Unlisted status codes fall through with an empty message.
            MainControl.ShowNetErrorMsg(error);
        }
    }

    public void ResetTimeData()
    {
        // Skipped while offline, so the times are only refreshed when a request can be sent.
        if (NetManager.IsConnectToServer())
        {
            CoroutineEx.StartCoroutine(UpdateCardPackTime());
        }
    }

    /// <summary>
    /// RID180 取得上架中的商店資訊
    /// </summary>
    public IEnumerator UpdateCardPackTime()
    {
        DebugEx.Log("SendRID180 : 更新上架卡包時間資料");
        RID180Request req = new RID180Request();
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid180 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid180(更新上架卡包時間資料)回傳資料: status:", req.Status, "data:", req.Result.ToString());
        if (req.Status == 0)
        {
            // Only packs already known are updated. A known pack that is missing from the new list
            // gets 0, and new IDs in the response are not added.
            foreach (var data in _cardPackAllMalls)
            {
                bool isFind = false;
                for (int i = 0; i < req.Result.Count; i++)
                {
                    int mallId = req.Result[i][0].IntValue;

                    if (data.Key == mallId)
                    {
                        data.Value.ShelvesRemainTime = req.Result[i][2].IntValue;
                        isFind = true;
                        break;
                    }
                }

                if (!isFind)
                {
                    data.Value.ShelvesRemainTime = 0;
                }
            }
        }
        else if (req.Status == 11)
        {
            // Status 11 sets every known pack's remaining time to 0. Other failure statuses change
            // nothing.
            foreach (var data in _cardPackAllMalls)
            {
                data.Value.ShelvesRemainTime = 0;
            }
        }
    }


    /// <summary>
    /// When the tutorial step is not yet recorded, the guide starts first. The returned enumerator
    /// is the theme transition, which the caller must run.
    /// </summary>
    public static IEnumerator Show(object[] param = null)
    {
        //太早指引求賢 指進去點求賢，卻需要有Tutorial的資料(IsCommonGuideFinish)，才會進到指引的地方，所以會造成卡在主畫面後面無法動作
        if(!UserData.hasTutorialStep(TutorialStep.BUILD518_EXPLAIN))
        {
            GuideController.goTeachUI(TutorialStep.BUILD518_EXPLAIN, SID.CardPackController);
        }
        return MainMenuController.ShowTheme(SID.CardPackController, param);
    }
}
