/*
 * InAppPurchaseData wraps a store product and resolves its purchase setting id from the product
 * id. Type, name, descriptions and icon are read from that setting, and IsBonus comes from server
 * data. PurchaseBtnObj renders one such item. Its click sends OnSendPurchaseMessage up the
 * hierarchy with the product id, which InAppPurchaseMenu handles.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Engine.IAP;
using Engine.Utility;

using Common.Settings;

public class InAppPurchaseData {
    public int ID { get; private set; }
    public bool IsBonus { get; set; }
    public IAPProductStruct ProductData { get; private set; }

    public InAppPurchaseData(IAPProductStruct productData) {
        this.ProductData = productData;
        // The setting id is resolved once here; the properties below return empty values when it
        // is not positive.
        this.ID = SBSettings.Purchase.GetIDByProductId(ProductData.Id);
    }

    public void SetData(Json data) {
        // The first element of the server entry decides the bonus: any value above 0 means the
        // first-purchase bonus applies.
        this.IsBonus = (data[0].IntValue > 0) ? true : false;
    }

    public PurchaseType Type {
        get {
            // A non-positive id yields -1 cast to PurchaseType; InAppPurchaseMenu only acts on VIP
            // and GOLD.
            return (PurchaseType)(this.ID > 0 ? SBSettings.Purchase[this.ID].Type : -1);
        }
    }

    public string Name {
        get {
            if (this.ID > 0)
                return SBSettings.Purchase[this.ID].Name;
            return string.Empty;
        }
    }

    public string Description {
        get {
            if(this.ID > 0)
                return SBSettings.Purchase[this.ID].Description;
            return string.Empty;
        }
    }

    public string BonusDescription {
        get {
            if (this.ID > 0)
                return SBSettings.Purchase[this.ID].BonusDescription;
            return string.Empty;
        }
    }

    public string IconName {
        get {
            if (this.ID > 0)
                return SBSettings.Purchase[this.ID].IconName;
            return string.Empty;
        }
    }
}

public class PurchaseBtnObj : BaseObj<InAppPurchaseData> {
    [HeavyDutyInspector.Comment("儲值icon", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIPurchaseIcon;

    [HeavyDutyInspector.Comment("商品名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIPurchaseName;

    [HeavyDutyInspector.Comment("商品內容", HeavyDutyInspector.CommentType.Info)]
    public Text UIPurchaseContent;

    [HeavyDutyInspector.Comment("首儲圖式", HeavyDutyInspector.CommentType.Info)]
    public GameObject BonusIcon;

    [HeavyDutyInspector.Comment("商品價格", HeavyDutyInspector.CommentType.Info)]
    public Text UICost;

    [HeavyDutyInspector.Comment("商品時間", HeavyDutyInspector.CommentType.Info)]
    public Text UITime;

    protected override void InitialCardInfo() {
        SetTextContent(UIPurchaseName, _info.Name);
        // The bonus description replaces the normal one while IsBonus is set.
        SetTextContent(UIPurchaseContent, _info.IsBonus ? _info.BonusDescription : _info.Description);
        SetTextContent(UICost, _info.ProductData.Price);

        // The icon texture is requested asynchronously, so it can appear after the text.
        CoroutineEx.StartCoroutine(RequestTexture(UIPurchaseIcon, _info.IconName, 1));

        if (BonusIcon != null) {
            BonusIcon.SetActive(_info.IsBonus);
        }
    }

    public void SetTime() {
        if (UITime != null) {
            UITime.text = string.Empty;
        }
    }

    /// <summary>
    /// Called after a successful purchase: clears the flag and switches back to the normal
    /// description.
    /// </summary>
    public void RemoveBonus() {
        _info.IsBonus = false;
        SetTextContent(UIPurchaseContent, _info.Description);

        if (BonusIcon != null) {
            BonusIcon.SetActive(false);
        }
    }

    public void OnSendPurchase() {
        // The product id travels as param[0]. DontRequireReceiver makes the call silent when no
        // ancestor handles the message.
        SendMessageUpwards("OnSendPurchaseMessage", new object[] { _info.ProductData.Id }, SendMessageOptions.DontRequireReceiver);
    }
}
