/*
 * A countable resource that raises the player's card slot total by the count read from its Json.
 */
using UnityEngine;
using Common.Settings;
using Common.Players;
using Common.Chip;
using Common.EnhanceItem;
using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// 卡片位資源
/// </summary>
public class CardSlotItem : CountableResourceItem
{
    public CardSlotItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.CARD_SLOT; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        // Adds on every call, so calling it twice for one item grants the slots twice.
        UserData.CardSlot += Count;
    }
    #endregion
}
