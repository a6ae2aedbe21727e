using UnityEngine;
using Common.Settings;
using Engine.Utility;

/// <summary>
/// One store item: the Store table row of its id and the state the server sends for it (rid 100
/// and rid 101), how many are left to buy today and how many the player holds.
/// </summary>
public class StoreItem : IResourceItem
{
    public StoreItem(int id)
    {
        Id = id;
    }

    /// <summary>
    /// Server form of a held store item, [CONSUME, [id, count]], as the other resource items take
    /// theirs; count is the number given.
    /// </summary>
    public StoreItem(Json db)
        : this(db[1][0].IntValue)
    {
        _amount = db[1][1].IntValue;
    }

    private int _amount;

    #region Properties

    public int Id { get; private set; }

    /// <summary>
    /// 剩餘可購買數量
    /// </summary>
    public int Inventory { get; private set; }

    /// <summary>
    /// 持有數量
    /// </summary>
    public int Mount { get; private set; }

    public string Name { get { return SBSettings.Store[Id].Name; } }

    public string Description { get { return SBSettings.Store[Id].Description; } }

    public string Icon { get { return SBSettings.Store[Id].Icon; } }

    /// <summary>
    /// 販售幣值
    /// </summary>
    public ResourceItemType Currency { get { return SBSettings.Store[Id].Currency; } }

    /// <summary>
    /// 商品數量 (0 is unlimited)
    /// </summary>
    public int Count { get { return SBSettings.Store[Id].Count; } }

    /// <summary>
    /// 功能值
    /// </summary>
    public int Value { get { return SBSettings.Store[Id].Value; } }

    public ResourceItemType ResourceType { get { return ResourceItemType.CONSUME; } }

    public string ResourceName { get { return Name; } }

    /// <summary>
    /// A reward or a tip counts the number given, not the table's stock.
    /// </summary>
    int IResourceItem.Count { get { return _amount; } }

    #endregion

    #region Public methods

    public int Price(int buyNum)
    {
        return SBSettings.Store[Id].Price(buyNum);
    }

    /// <summary>
    /// The server's state of the item: "inventory" left to buy and "mount" held; a key that is
    /// missing leaves its value.
    /// </summary>
    public void SetData(Json data)
    {
        if (data.ContainsKey("inventory"))
            Inventory = data["inventory"].IntValue;
        if (data.ContainsKey("mount"))
            Mount = data["mount"].IntValue;
    }

    /// <summary>
    /// True when the player already holds the row's limit (購買限制), so one more would pass it;
    /// a row without a limit never overflows.
    /// </summary>
    public bool CheckOverflow()
    {
        int limit = SBSettings.Store[Id].Limit;
        return limit > 0 && Mount >= limit;
    }

    /// <summary>
    /// The held count comes back with rid 101's "item" entry (SetData), so adding keeps nothing
    /// more on the client.
    /// </summary>
    public void AddToResource()
    {
    }

    /// <summary>
    /// The store shows its items through StoreItemObj; a store item has no resource card.
    /// </summary>
    public GameObject AddResourceIconObj(GameObject parent)
    {
        return null;
    }

    public GameObject AddResourceSmallCardObj(GameObject parent)
    {
        return null;
    }

    public GameObject AddResourceMediumCardObj(GameObject parent)
    {
        return null;
    }

    public GameObject AddResourceBigCardObj(GameObject parent)
    {
        return null;
    }

    public GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
    {
        return null;
    }

    #endregion
}
