/*
 * Registers, for each resource item type, which classes represent it, by calling AddResourceMap on
 * the base ResourceManager after the base Initialize. It then turns package (gift box) table rows
 * into resource item objects. A row holds up to five type and quantity slots. Each slot becomes an
 * item through the type's registered package class, which receives one Json of arguments. It also
 * forwards server item data to the base manager and can show a tip first.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Engine.Resource;
using Common.Settings;
using Common.EnhanceItem;
using Engine.Utility;

/// <summary>
/// 資源管理實作
/// </summary>
public class SBResource : ResourceManager
{
    /// <summary>
    /// 初始化(要讀表請改寫繼承類別的此Function)
    /// </summary>
    public new static void ExInitialize()
    {
        // Initialize為ResourceManager初始化，繼承類別改寫函式需呼叫父類別
        ResourceManager.Initialize();

        // 針對繼承類別添加未加入客戶端相關消耗道具
        ResourceManager.AddResourceMap(ResourceItemType.GOLD, typeof(GoldItem), typeof(GoldItem));
        ResourceManager.AddResourceMap(ResourceItemType.MONEY, typeof(MoneyItem), typeof(MoneyItem));
        ResourceManager.AddResourceMap(ResourceItemType.STAMINA, typeof(StaminaItem), typeof(StaminaItem));
        ResourceManager.AddResourceMap(ResourceItemType.SEAL, typeof(SealItem), typeof(SealItem));
        ResourceManager.AddResourceMap(ResourceItemType.FOOD, typeof(FoodItem), typeof(FoodItem));
        ResourceManager.AddResourceMap(ResourceItemType.FOOD_EXTRA_TIME, typeof(FoodExtraTimeItem), typeof(FoodExtraTimeItem));
        ResourceManager.AddResourceMap(ResourceItemType.EXP, typeof(FrameItem), typeof(FrameItem));
        // Entries with one null slot leave that role unregistered for the type. A type whose
        // package class is null makes GetResoureItemFromPackage throw.
        ResourceManager.AddResourceMap(ResourceItemType.CONSUME, typeof(StoreItem), null);
        ResourceManager.AddResourceMap(ResourceItemType.CARD, null, typeof(CardSetItem));
        ResourceManager.AddResourceMap(ResourceItemType.CHIP_SET, null, typeof(ChipSet));
        ResourceManager.AddResourceMap(ResourceItemType.ITEM_UP, typeof(EnhanceItemDB), typeof(EnhanceItemDB));
        ResourceManager.AddResourceMap(ResourceItemType.PACK, null, typeof(PackItem));//*-*20141209-只做為封包使用的類別禁止轉換
        ResourceManager.AddResourceMap(ResourceItemType.PLAYER_CARD, typeof(Common.Players.PlayerDB), typeof(Common.Players.PlayerBase));
        ResourceManager.AddResourceMap(ResourceItemType.JADE1, typeof(Jade1Item), typeof(Jade1Item));
        ResourceManager.AddResourceMap(ResourceItemType.JADE2, typeof(Jade2Item), typeof(Jade2Item));
        ResourceManager.AddResourceMap(ResourceItemType.JADE3, typeof(Jade3Item), typeof(Jade3Item));
        ResourceManager.AddResourceMap(ResourceItemType.JADE4, typeof(Jade4Item), typeof(Jade4Item));
        ResourceManager.AddResourceMap(ResourceItemType.GOLD_GLOVE, typeof(GoldGloveItem), typeof(GoldGloveItem));
        ResourceManager.AddResourceMap(ResourceItemType.CARD_SLOT, typeof(CardSlotItem), typeof(CardSlotItem));
        ResourceManager.AddResourceMap(ResourceItemType.SEASON_TICKET, typeof(SeasonTicketItem), typeof(SeasonTicketItem));
        ResourceManager.AddResourceMap(ResourceItemType.STAMINA_EXTRA_TIME, typeof(StaminaExtraTimeItem), null);
        ResourceManager.AddResourceMap(ResourceItemType.SEAL_EXTRA_TIME, typeof(SealExtraTimeItem), null);
        ResourceManager.AddResourceMap(ResourceItemType.FESTIVAL_TOKEN, typeof(FestivalTokenItem), null);
        ResourceManager.AddResourceMap(ResourceItemType.CHIP, typeof(Common.Chip.ChipDB), typeof(Common.Chip.ChipDB));
        ResourceManager.AddResourceMap(ResourceItemType.GOLD_CHIP, typeof(GoldChipItem), typeof(GoldChipItem));
        ResourceManager.AddResourceMap(ResourceItemType.SILVER_CHIP, typeof(SilverChipItem), typeof(SilverChipItem));
        ResourceManager.AddResourceMap(ResourceItemType.DG_SCORE, typeof(DgScoreItem), typeof(DgScoreItem));
        ResourceManager.AddResourceMap(ResourceItemType.GOLD_GLOVE_CHIP, typeof(GoldGloveChipItem), typeof(GoldGloveChipItem));
        ResourceManager.AddResourceMap(ResourceItemType.EXPLOIT, typeof(ExploitItem), typeof(ExploitItem));		
		ResourceManager.AddResourceMap(ResourceItemType.WAR_FLAG, typeof(WarFlagItem), typeof(WarFlagItem));
        ResourceManager.AddResourceMap(ResourceItemType.PVP_REWARD, typeof(PvpRewardItem), typeof(PvpRewardItem));
        ResourceManager.AddResourceMap(ResourceItemType.VIP_MONTH, typeof(VipMonthItem), typeof(VipMonthItem));
        ResourceManager.AddResourceMap(ResourceItemType.ELITE_TOKEN, typeof(EliteTokenItem), typeof(EliteTokenItem));
        ResourceManager.AddResourceMap(ResourceItemType.EXPLORE, typeof(ExploreItem), typeof(ExploreItem));
        ResourceManager.AddResourceMap(ResourceItemType.EXPLORE_EXTRA_TIME, typeof(ExploreExtraTimeItem), typeof(ExploreExtraTimeItem));
    }    
    
    /// <summary>
    /// 取得禮盒內容
    /// </summary>
    /// <param name="packageId"></param>
    /// <returns></returns>
    public static IResourceItem[] GetResoureItemsFromPackage(int packageId)
    {
        // The row is looked up by package id in the settings table, and a null row means the id is
        // not in the table.
        var row = SBSettings.PackageForm[packageId];
        if(row == null)
        {
            throw new IndexOutOfRangeException("禮盒表沒有對應[id=" + packageId + "]的欄位");
        }

        var resources = new List<IResourceItem>();
        // Slots are numbered 1 to 5 and read in order. For example, if slots 1 and 2 are set, slot
        // 3 is empty and slot 4 is set, only two items are returned and slot 4 is never read.
        for(int i = 1; i <= 5; i++)
        {
            var type = row.GetType(i);
            var quantity = row.GetQuantity(i);

            // * 只要有任何一項未設定就停止讀取
            if(type > 0 && quantity > 0)
            {
                // Each slot's type number is cast to ResourceItemType. A type that has no package
                // class registered throws InvalidOperationException here, and none of the
                // package's items are returned.
                resources.Add(GetResoureItemFromPackage((ResourceItemType)type, quantity, row.GetItem(i)));
            }
            else
            {
                break;
            }
        }

        // The result is an empty array when slot 1 is unset.
        return resources.ToArray();
    }

    /// <summary>
    /// 取得禮盒內的物件
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="quantity"></param>
    /// <returns></returns>
    public static IResourceItem GetResoureItemFromPackage(ResourceItemType itemType, int quantity, int itemId)
    {
        // Both checks are needed: the type must be registered, and it must have a package class,
        // because that class is invoked below.
        if(!_resourceMap.ContainsKey(itemType) || _resourceMap[itemType].ForPackageClass == null)
        {
            throw new InvalidOperationException("沒有對應[" + itemType.ToString() + "]類型的讀表資源類別");
        }

        Json args = null;
        // Types that refer to a specific record get the item id with the quantity. All other types
        // only get a count, and their itemId is ignored.
        switch(itemType)
        {
            case ResourceItemType.CARD:
            case ResourceItemType.CONSUME:
            case ResourceItemType.ITEM_UP:
            case ResourceItemType.FESTIVAL_TOKEN:
            case ResourceItemType.CHIP:
            case ResourceItemType.CHIP_SET:
            case ResourceItemType.PLAYER_CARD:
                // For example, CARD with itemId 7 and quantity 2 builds [CARD's number, [7, 2]].
                args = new object[] { (int)itemType, new object[] { itemId, quantity } };
                break;
            default:
                // For example, a GOLD slot with quantity 100 builds [GOLD's number, 100].
                args = new int[] { (int)itemType, quantity };
                break;
        }

        // The package class is invoked with the Json as its single argument. A result that does
        // not implement IResourceItem throws InvalidCastException.
        return (IResourceItem)_resourceMap[itemType].ForPackageClass.Invoke(new object[] { args });
    }

    /// <summary>
    /// 依照server回傳的[修改量直接修改客戶端的道具數量]
    /// </summary>
    /// <param name="data"></param>
    public static IResourceItem[] ExAddResourceItemsFromServer(Json data, bool showNow = false)
    {
        // The tip is built from the raw server data before any item is applied.
        if(showNow)
        {
            TipManager.ShowComplexItemTip(data);
        }

        // The items the base manager builds from the server data are returned unchanged.
        return AddResourceItemsFromServer(data);
    }

    /// <summary>
    /// 改寫增加[直接修改客戶端的道具數量]
    /// </summary>
    /// <param name="items"></param>
    public static new void ExAddResourceItems(IResourceItem[] items, bool showEffect = false)
    {
        AddResourceItems(items);
    }

    /// <summary>
    /// 合併道具
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    public static IResourceItem[] MergerItems(IEnumerable<IResourceItem> items)
    {
        return items.ToArray();
    }
}
