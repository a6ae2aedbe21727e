/*
 * Shows a purchase confirmation for a store item: on wake it reads the item from the message
 * content and fills in its name, price and currency icon. Confirming starts the item's buy
 * coroutine and closes the message, while cancelling turns the skip-confirm login flag off and
 * closes it.
 */
using Common.Data;
using Engine.Message;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class MessageConfirm : SBMessageObj
{
    [Comment("要添加的物件種類\n", CommentType.Info)]
    public Text UIName;

    [Comment(@"貨幣 (0 元寶 1 銀幣)", CommentType.Info)]
    public Image UICurrency;

    public Sprite[] CurrencySource;

    [Comment("貨幣數量", CommentType.Info)]
    public Text UICurrencyNum;

    protected StoreItemObj _itemObj;

    protected override void AwakeMessage()
    {
        // Content[0] must be a StoreItemObj, or this cast throws.
        _itemObj = (StoreItemObj) Data.Content[0];

        UIName.text = string.Format(Common.Settings.SBSettings.String[16000].Msg, _itemObj.Info.Name);
        // Currencies other than GOLD and MONEY leave the icon and amount text as they are.
        switch (_itemObj.Info.Currency)
        {
            case ResourceItemType.GOLD:
                // CurrencySource needs at least two sprites: index 0 for GOLD and index 1 for
                // MONEY.
                UICurrency.sprite = CurrencySource[0];
                UICurrencyNum.text = _itemObj.GetCurrencyNum() + " " + Common.Settings.SBSettings.String[1].Msg;
                break;
            case ResourceItemType.MONEY:
                UICurrency.sprite = CurrencySource[1];
                UICurrencyNum.text = _itemObj.GetCurrencyNum() + " " + Common.Settings.SBSettings.String[2].Msg;
                break;
        }
    }

    public virtual void OnSkipConfirm(Toggle toggle)
    {
        Datas.LoginData.IsSkipConfirm = toggle.isOn;
    }

    public override void OnEnter()
    {
        CoroutineEx.StartCoroutine(_itemObj.Buy());
        MessageManager.ClearMessage();
    }

    public override void OnCancel()
    {
        Datas.LoginData.IsSkipConfirm = false;
        MessageManager.ClearMessage();
    }
}
