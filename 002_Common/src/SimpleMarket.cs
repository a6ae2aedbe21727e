/*
 * Small store popup for one store type, showing up to two items along with the player's gold and
 * money. ShowByStoreType closes any open copy, fetches item info for that type's store ids, and
 * opens the stage with the items and the type, or shows a message when there are no items.
 * ShowStage then builds the item cards, sets the title, refreshes gold and shows the content. The
 * currency labels follow user data through MONEY and GOLD callbacks that are registered in
 * AwakeStage and removed in EndStage.
 */
using static Common.Data.Datas;
using Common.Settings;
using Engine;
using Engine.Stage;
using Engine.Message;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 簡易商城 ; 粗略顯示，商品資訊為暫定
/// </summary>
public class SimpleMarket : BaseStage
{

    [Comment("內容")]
    public GameObject Content;
    [Comment("要實例的商品資訊")]
    public GameObject StoreItemSource;
    [Comment("標題")]
    public Text UITitle;
    [Comment("元寶")]
    public Text UIGold;
    [Comment("銀兩")]
    public Text UIMoney;

    public override void AwakeStage()
    {
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.MONEY, OnReset);
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, OnReset);

        // The popup stays hidden until ShowStage has built the items and refreshed gold, so
        // half-filled content is not shown.
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // param[0] is the item list and param[1] is the store type as an int, in the order
        // ShowByStoreType packs them.
        InitialItem((IList<StoreItem>)param[0]);
        SetTitle((StoreType)(int)param[1]);

        yield return CoroutineEx.StartCoroutine(UserData.RefreshGold());

        OnReset();
        gameObject.SetActive(true);

        Content.animation.Play("Bounce");
    }

    public override void EndStage()
    {
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.MONEY, OnReset);
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, OnReset);
    }

    void OnReset(object[] param = null)
    {
        // The update is skipped when either label reference is null.
        if (UIGold == null || UIMoney == null)
            return;

        UIGold.text = UserData.Gold.ExFormatCurrency();
        UIMoney.text = UserData.Money.ExFormatCurrency();
    }

    private void SetTitle(StoreType type)
    {
        switch (type)
        {
            case StoreType.ADD_MONEY:
            case StoreType.RESTORE_STAMINA:
            case StoreType.RESTORE_SEAL:
            case StoreType.RESTORE_FOOD:
            case StoreType.EX_PACKET_SPACE:
            case StoreType.ADD_SEASON_TICKET:
            case StoreType.GOLD_GLOVE:
            case StoreType.ADD_EXPLORE:
                // Title string ids are offset from 230 by the enum value; for example, a type
                // whose value is 3 reads SBSettings.String[233]. Any other type gets an empty
                // title.
                UITitle.text = SBSettings.String[230 + (int)type].Msg;
                break;
            default:
                UITitle.text = string.Empty;
                break;
        }
    }

    private void InitialItem(IList<StoreItem> items)
    {
        // With more than two items nothing is built, and Content is left without cards.
        if (items.Count > 2)
        {
            DebugEx.LogWarning("商品資訊超過兩個(目前不會超過兩個)");
            return;
        }

        IList <Transform> listItem = new List<Transform>();
        for (int i = 0; i < items.Count; i++)
        {
            var item = Content.ExAddChild(StoreItemSource).transform;
            StoreItemObj itemObj = item.ExBindComponent<StoreItemObj>(string.Empty);
            itemObj.ResetCard(items[i]);

            listItem.Add(item);
        }

        // A single card is centred; two cards are placed 150 units either side of the centre.
        switch(listItem.Count)
        {
            case 1:
                listItem[0].localPosition = new Vector3(0, 2, 0);
                break;
            case 2:
                listItem[0].localPosition = new Vector3(-150, 2, 0);
                listItem[1].localPosition = new Vector3(150, 2, 0);
                break;
        }
    }

    public void OnMarket()
    {
        // The full market opens first, and this popup is removed after it, in sequence.
        CoroutineEx.StartSerialRoutines(
            MarketController.Show(),
            StageManager.RemoveStage(SID.SimpleMarket)
            );
    }

    public void OnCancel()
    {
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.SimpleMarket));
    }

    #region Static

    /// <summary>
    /// 可以顯示類型
    /// </summary>
    /// <param name="type">商品類型</param>
    public static IEnumerator ShowByStoreType(StoreType type)
    {
        // An open copy is removed first, so a second call replaces the popup instead of stacking
        // another.
        if (StageManager.HasStage(SID.SimpleMarket))
        {
            yield return CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.SimpleMarket));
        }

        IList<StoreItem> items = new List<StoreItem>();
        yield return CoroutineEx.StartCoroutine(
            MainControl.Instance.GetItemsInfo(
                SBSettings.Store.GetIDsByType(type),
                items
                )
            );

        if (items.Count > 0)
        {
            CoroutineEx.StartCoroutine(StageManager.AddStage(SID.SimpleMarket, new object[] { items, type }));
        }
        else
        {
            MessageManager.AddMessage(MID.MessageYes, "沒有商品");
        }
    }
    #endregion
}
