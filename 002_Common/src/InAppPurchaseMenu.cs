/*
 * Runs the in-app purchase screen from fetching products through granting the purchase. The static
 * Show puts up a loading mask and runs RequestProductState. That method asks the server (RID731)
 * for item states, maps the returned keys to configured product ids and queries the store through
 * IAPManager. It then opens this stage with the resulting InAppPurchaseData list. ShowStage builds
 * the buttons from that list: the VIP item goes to the hot card and GOLD items go to a two-column
 * grid. A button click reaches OnSendPurchaseMessage and runs Purchase, which starts
 * SendProductResult (RID732) to grant resources, clear the first-purchase bonus and refresh the
 * month-card display. The gold listener added in AwakeStage is removed in EndStage, and the
 * countdown timer is removed in HideStage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Engine;
using Engine.IAP;
using Engine.Net;
using Engine.Stage;
using Engine.Resource;
using Engine.Utility;

using Common;
using static Common.Data.Datas;
using Common.Settings;


/// <summary>
/// 儲值畫面
/// </summary>
public class InAppPurchaseMenu : BaseStage {

    // 儲值
    [HeavyDutyInspector.Comment("儲值標題", HeavyDutyInspector.CommentType.Info)]
    public Text UIPurchaseTitle;

    [HeavyDutyInspector.Comment("熱銷商品", HeavyDutyInspector.CommentType.Info)]
    public PurchaseBtnObj HotPurchase;

    [HeavyDutyInspector.Comment("要實例的儲值按鈕")]
    public GameObject PurchaseBtnSource;

    [HeavyDutyInspector.Comment("儲值到數顯示文件", HeavyDutyInspector.CommentType.Info)]
    public Text RemainTimeTxt;

    [HeavyDutyInspector.Comment("元寶數量", HeavyDutyInspector.CommentType.Info)]
    public Text GoldNum;

    /// <summary>
    /// 所有儲值按鈕紀錄(key: productId)
    /// </summary>
    private IDictionary<string, PurchaseBtnObj> _normalPurchaseBtns;

    //===========================================================================
    public override void AwakeStage() {
        // 監聽金幣
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, OnGoldReset);
        // The hot card's Content text is set from purchase setting 1 once at awake, before any
        // product data has arrived.
        TransformExtension.ExBindComponent<Text>(HotPurchase.transform, "Content").text = SBSettings.Purchase[1].Description;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param) {

        // param[0] must be the IList<InAppPurchaseData> built by RequestProductState; any other
        // shape makes this cast throw.
        InitialPurchaseBtn((IList<InAppPurchaseData>)param[0]);
        transform.ExSetHighestOrder();
        // Month-card state and gold are refreshed on every show, since both can change between
        // visits.
        OnUpdateVipMonthTime();
        OnGoldReset();
        MainControl.LogScreen(SID.InAppPurchaseMenu.ToString());

        yield break;
    }

    // 更新月卡時間
    private void OnUpdateVipMonthTime() {
        // day is captured by the timer lambda and recomputed on each tick, not here.
        int day;

        bool bMonth = UserData.vipMonth;        
        //月卡時間
        RemainTimeTxt.text = string.Empty;

        //已簽到?
        Transform receive = HotPurchase.transform.FindChild("Button_Receive");
        // With a month card the receive button is disabled, tx and Text are hidden and Image is
        // shown; without one it is the reverse.
        receive.GetComponent<Button>().interactable = !bMonth;
        receive.FindChild("tx").gameObject.SetActive(!bMonth);
        receive.FindChild("Text").gameObject.SetActive(!bMonth);
        receive.FindChild("Image").gameObject.SetActive(bMonth);

        // Notifies other VIP_MONTH listeners so they refresh alongside this screen.
        UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.VIP_MONTH);

        // The countdown runs only while the month card is active; otherwise RemainTimeTxt stays
        // empty.
        if ( ! bMonth ) return;

        // The timer is keyed on this component, so RemoveTimer (called from HideStage) can remove
        // it.
        TimerEx.OnTimer(this, 1f, (x) => {
            // VipMonthDuration is treated as seconds. For example, 200000 / 3600 = 55, and 55 / 24
            // = 2 days by integer division.
            day = (int)UserData.VipMonthDuration / 3600 / 24;
            // String 5031 is filled with the day count and the formatted remaining time.
            RemainTimeTxt.text = SBSettings.String[5031].Msg.ExCombineString(day, UserData.VipMonthDuration.ExFormatTime());
        });
    }

    public void RemoveTimer() {
        TimerEx.RemoveTimer(this);
    }

    /// <summary>
    /// Removes the gold callback registered in AwakeStage.
    /// </summary>
    public override void EndStage() {
        // 監聽金幣
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, OnGoldReset);
    }
    
    public override IEnumerator HideStage() {
        // Stops the month-card countdown when the screen is hidden.
        RemoveTimer();
        yield break;
    }

    /// <summary>
    /// 產生儲值按鈕
    /// </summary>
    private void InitialPurchaseBtn(IList<InAppPurchaseData> productDatas) {
        var contentTrans = transform.FindChild("Content/ScrollPurchasePanel/content").GetComponent<RectTransform>();

        if (contentTrans != null) {
            _normalPurchaseBtns = new Dictionary<string, PurchaseBtnObj>();
            int curIndex = 0;
            for (int i = 0; i < productDatas.Count; ++i) {
                // VIP data fills the single hot card. GOLD items become grid buttons, and any
                // other type is skipped.
                if (productDatas[i].Type == PurchaseType.VIP) {
                    HotPurchase.ResetCard(productDatas[i]);
                    HotPurchase.gameObject.SetActive(true);
                }
                // 儲值
                else if (productDatas[i].Type == PurchaseType.GOLD) {
                    var btn = contentTrans.gameObject.ExAddChild(PurchaseBtnSource);
                    // Two columns, 200 units per row: index 0 → (-250, -408), 1 → (270, -408), 2 →
                    // (-250, -608), 3 → (270, -608).
                    btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(curIndex % 2 == 0 ? -250 : 270, -408 + (-200 * (curIndex / 2)));

                    var btnObj = btn.GetComponent<PurchaseBtnObj>();
                    btnObj.ResetCard(productDatas[i]);

                    // Keyed by store product id so SendProductResult can find the button after a
                    // purchase. A duplicate id makes Add throw.
                    _normalPurchaseBtns.Add(btnObj.Info.ProductData.Id, btnObj);

                    curIndex++;
                }
            }

            // Height grows one row per two items plus one spare row: 3 items → 100 + 200 × 2 =
            // 500; 4 items → 700; 0 items → 300.
            contentTrans.sizeDelta = new Vector2(0, 100 + (200 * (curIndex / 2 + 1)));
        }
    }

    /// <summary>
    /// 儲值
    /// </summary>
    public void OnSendPurchaseMessage(object[] param) {
        // param[0] is the product id string sent by PurchaseBtnObj.OnSendPurchase.
        CoroutineEx.StartCoroutine(Purchase((string)param[0]));
    }

    /// <summary>
    /// 取消
    /// </summary>
    public void OnCancel() {
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.InAppPurchaseMenu));
    }

    private IEnumerator Purchase(string productId) {
        // The mask covers only the store transaction. SendProductResult runs as a separate
        // coroutine, so the mask is hidden before the server replies.
        NetLoadMaskObj.Instance.ShowBallMask();

        // 請求儲值
        var request = new RequestTransaction(productId);
        yield return IAPManager.Purchase(request);

        // A null TransactionStruct means the store gave no transaction, so nothing is sent to the
        // server.
        if (request.TransactionStruct != null) {
            DebugEx.Log(request.TransactionStruct.ProductId);
            CoroutineEx.StartCoroutine(SendProductResult(request.TransactionStruct.PlatformType, request.TransactionStruct.Receipt, productId));
        } else {
            DebugEx.Log("沒儲值回應");
        }

        NetLoadMaskObj.Instance.HideMask();
    }

    // Request
    private static IEnumerator RequestProductState() {
        DebugEx.Log("SendRID731 : 請求儲值品項狀態");

        // 請求玩家 各個品項的狀態
        var req = new RID731Request();
        yield return NetManager.Send(req);

        // A null result ends the request without opening the screen; Show still hides the mask.
        if (req.Result == null) {
            DebugEx.LogError("rid731 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid731回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == NetErrorCode.E_SUCCEED) {
            var requestProductIds = new List<string>();

            // 取出產品id
            for (int i = 0; i < req.Result.Keys.Length; ++i) {
                // Keys are numeric strings used as purchase setting ids; a non-numeric key makes
                // Convert.ToInt32 throw.
                var id = Convert.ToInt32(req.Result.Keys[i]);
                // Ids with no purchase setting are skipped here and again in the matching loop.
                if (SBSettings.Purchase[id] != null) {
                    requestProductIds.Add(SBSettings.Purchase[id].ProductId);
                    DebugEx.Log(SBSettings.Purchase[id].ProductId);
                }
            }

            // 請求IAP儲值資料 (這邊會有請求網路的處理)
            var request = new RequestProduct(requestProductIds.ToArray());
            // Queries the store for only the product ids the server listed.
            yield return IAPManager.GetProductList(request);
            
            IList<InAppPurchaseData> tempInAppPurchaseData = new List<InAppPurchaseData>();

            // 如果有儲值資料才能進行
            if (request.ProductStruct.Count > 0) {
                // 以server回應的資料為主別
                for (int i = 0; i < req.Result.Keys.Length; ++i) {
                    var id = Convert.ToInt32(req.Result.Keys[i]);

                    if (SBSettings.Purchase[id] != null) {
                        var productId = SBSettings.Purchase[id].ProductId;

                        for (int j = 0; j < request.ProductStruct.Count; ++j) {
                            if (request.ProductStruct[j].Id.Equals(productId)) {
                                InAppPurchaseData data = new InAppPurchaseData(request.ProductStruct[j]);
                                if (!tempInAppPurchaseData.Contains(data)) {
                                    // The server entry for this id sets IsBonus through SetData.
                                    data.SetData(req.Result[id]);
                                    tempInAppPurchaseData.Add(data);
                                }
                                break;
                            }
                        }
                    }
                }

                // 開啓儲值 要等完全寫到商品id後再開
                CoroutineEx.StartCoroutine(StageManager.AddStage(SID.InAppPurchaseMenu, new object[] { tempInAppPurchaseData }));
            }
            else {
                DebugEx.Log("沒品項");
            }
        }
        else {
            // Any non-success status shows a network error and does not open the screen.
            MainControl.ShowNetErrorMsg("取得品項錯誤 : " + req.Status);
        }
    }

    public void OnGoldReset(object[] param = null) {
        // Returns without updating anything when no gold Text is assigned.
        if (GoldNum == null) {
            return;
        }

        int gold = UserData.Gold;
        GoldNum.text = gold.ExFormatCurrency();
    }

    public void showGoldTip()
    {
        // The tip shows the name from basic setting 1 followed by the current gold, placed 50
        // units above the gold text.
        TipManager.ShowTip(Tip.TipID.NormalTip, SBSettings.Basic[1].Name + UserData.Gold, new Vector3(GoldNum.transform.position.x, GoldNum.transform.position.y + 50f, 0f), null);
    }

    private IEnumerator SendProductResult(int type, Json receipt, string productId) {

        DebugEx.Log("SendRID732 : 回傳儲值收據");
        var req = new RID732Request(type, receipt);
        yield return NetManager.Send(req);

        if (req.Result == null) {
            DebugEx.LogError("rid732 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid732回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == NetErrorCode.E_SUCCEED) {
            // Grants the server-returned resources locally and passes them to the reward panel.
            IResourceItem[] items = ResourceManager.AddResourceItemsFromServer(req.Result);

            CoroutineEx.StartCoroutine(DrawRewardPanel.Show(items));

            // Only GOLD buttons are in the dictionary, so buying the VIP item clears no bonus.
            if (_normalPurchaseBtns.ContainsKey(productId)) {
                _normalPurchaseBtns[productId].RemoveBonus();
            }

            // Refreshes the month-card display in case the purchase was the VIP item.
            OnUpdateVipMonthTime();

            var iapID = SBSettings.Purchase.GetIDByProductId(productId);
            // Reports the purchase to AppsFlyer with the product id.
            AppsFlyer.trackEvent("Purchase", productId);
            UnityEngine.Debug.Log("AppsFlyer Purchase send end");
        }
        else {
            MainControl.ShowNetErrorMsg("收到rid732回傳資料: status:" + req.Status + "data:" + req.Result.ToString());
        }
    }

    /// <summary>
    /// 啟動儲值畫面
    /// </summary>
    /// <returns></returns>
    public static IEnumerator Show() {
        // The mask covers the whole product-state request, including the store query.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(RequestProductState());
        NetLoadMaskObj.Instance.HideMask();
    }
}
