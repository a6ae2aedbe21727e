/*
 * Store row card. InitialCardInfo draws the icon, name, description and currency, sets the buy
 * button's currency and price, and picks the prompt and button from the item's Mount, Count and
 * Inventory. OnBuy runs an overflow check, a cap warning and a confirm step before Buy waits for
 * MainControl.BuyItem and redraws the card.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using HeavyDutyInspector;
using static Common.Data.Datas;
using Common.Settings;
using Engine.Message;
using Engine.Utility;

public class StoreItemObj : BaseObj<StoreItem>
{
    [Comment("道具圖式", CommentType.Info)]
    public RawImage UIImage;

    [Comment("道具名稱", CommentType.Info)]
    public Text UIName;

    [Comment("道具說明", CommentType.Info)]
    public Text UIDescription;

    [Comment("貨幣 (0 元寶 1 銀幣)", CommentType.Info)]
    public Image UICurrency;
    public Sprite[] CurrencySource;

    [Comment("提示", CommentType.Info)]
    public Text UIPrompt;

    [Comment("賣完", CommentType.Info)]
    public Text UISoldOut;

    [Comment("使用鈕", CommentType.Info)]
    public Button UIUseBtn;

    [Comment("購買鈕", CommentType.Info)]
    public SpendResourceButton UIBuyBtn;

    protected override void InitialCardInfo()
    {
        CoroutineEx.StartCoroutine(RequestTexture(UIImage, _info.Icon, 1));

        SetTextContent(UIName, _info.Name);
        SetTextContent(UIDescription, _info.Description);
        // The sprite index is the currency's integer value minus one, so that value must be
        // between 1 and CurrencySource.Length.
        SetImageSprite(UICurrency, CurrencySource[(int)_info.Currency - 1]);

        SetBtnCurrency();
        SetItemState();
    }

    private void SetBtnCurrency()
    {
        // Only GOLD and MONEY set a button type; any other currency keeps the previous type. The
        // cost is set in every case.
        switch (_info.Currency)
        {
            case ResourceItemType.GOLD:
                UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.GOLD);
                break;
            case ResourceItemType.MONEY:
                UIBuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.MONEY);
                break;
        }

        UIBuyBtn.SetCost(GetCurrencyNum());
    }

    public int GetCurrencyNum()
    {
        // A Count of 0 is priced as the first purchase.
        if (_info.Count == 0)
            return _info.Price(1);

        // Price depends on the purchase number. For example, Count 5 with Inventory 3 gives the
        // 3rd purchase, Price(3); Inventory 0 would give 6, which is capped to 5.
        int buyNumber = _info.Count - _info.Inventory + 1;

        if (buyNumber > _info.Count)
            buyNumber = _info.Count;

        return _info.Price(buyNumber);
    }

    public void SetItemState()
    {
        // Checked in this order: owned units show the use button; Count 0 gets an always-enabled
        // buy button; remaining stock shows the count; otherwise the item is sold out and buy is
        // disabled.
        if (_info.Mount > 0)
        {
            SetTextContent(UIPrompt, SBSettings.String[16075].Msg + _info.Mount);
            ClearUI(UISoldOut);
            UIUseBtn.gameObject.SetActive(true);
            UIBuyBtn.gameObject.SetActive(false);
        }
        else if (_info.Count == 0)
        {
            SetTextContent(UIPrompt, SBSettings.String[16074].Msg + SBSettings.String[16064].Msg);
            ClearUI(UISoldOut);
            UIUseBtn.gameObject.SetActive(false);
            UIBuyBtn.gameObject.SetActive(true);
            UIBuyBtn.interactable = true;
        }
        else if (_info.Inventory > 0)
        {
            SetTextContent(UIPrompt, SBSettings.String[16074].Msg + _info.Inventory);
            ClearUI(UISoldOut);
            UIUseBtn.gameObject.SetActive(false);
            UIBuyBtn.gameObject.SetActive(true);
            UIBuyBtn.interactable = true;
        }
        else
        {
            ClearUI(UIPrompt);
            ShowUI(UISoldOut);
            UIUseBtn.gameObject.SetActive(false);
            UIBuyBtn.gameObject.SetActive(true);
            UIBuyBtn.interactable = false;
        }
    }

    /// <summary>
    /// 是否快超過最大值
    /// </summary>
    public bool IsOverMaxCheck()
    {
        List<int> hasAttr = new List<int>{
				1,
				10,
				20
			};
        // Only ids 1, 10 and 20 are checked. The index pairs each id with the same position in
        // arrMark and arrMarkMaxValue.
        int index = hasAttr.IndexOf(_info.Id);
        if (index == -1)
        {
            return false;
        }

        int[] arrMark = {
                            			22,
                            			31,
                            			26
                            		};

        int[] arrMarkMaxValue = { UserData.Stamina, UserData.Food, UserData.Seal};
       
		int markMax = arrMarkMaxValue[index];
		
		int total = arrMark[index];
		// The cap for the user's level comes from the Level table row picked by index.
		int level = SBSettings.Level[total].Value(UserData.Level);

        int costCount = markMax + _info.Value;
        // There is no warning when the current value is already above the cap, or when it is below
        // the cap and stays within it after the purchase. For example, with cap 100 and item value
        // 30: current 50 gives 80, no warning; current 90 gives 120, a warning; current exactly
        // 100 always warns.
        if (markMax > level || (costCount <= level && markMax<level))
        {
            return false;
        }

        //生體值超過
        CommonMessage.createYesNoUI(SBSettings.String[17619].Msg.ExCombineString(costCount.ToString(), level.ToString(), _info.Name, _info.Name), x => { StartCoroutine(Buy()); });
		// Returning true stops OnBuy. The purchase then happens only through the Yes callback,
		// which starts Buy without the confirm step.
		return true;
    }

    public void OnBuy()
    {
        if (_info.CheckOverflow()) return;

        if (IsOverMaxCheck()) return;

        if (LoginData.IsSkipConfirm == false)
        {
            // Without skip-confirm, OnBuy stops after queueing the confirm message with this card;
            // Buy is not started here.
            MessageManager.AddMessage(MID.MessageConfirm, this);
            
            return;
        }

        CoroutineEx.StartCoroutine(Buy());
    }

    public IEnumerator Buy()
    {
        yield return CoroutineEx.StartCoroutine(MainControl.Instance.BuyItem(_info));
        // The card is redrawn from _info after the purchase coroutine finishes, so state and price
        // are recomputed.
        ResetCard(_info);      
    }
}
