/*
 * Wraps a card set id as an IResourceItem in two forms. Both constructors reject ids below 1, and
 * they also reject sets whose card list from SBSettings.CardForm is empty, so a built object holds
 * at least one card id. CardSet supports only ResourceType and Cards, and its other members throw
 * NotSupportedException. CardSetItem also keeps the id, gives a fixed name and loads its icon from
 * the settings path. It can spawn a CardSetItemIcon prefab, which reads CardsetId back to draw
 * itself, but its card views, board view and AddToResource still throw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Players;
using Common.Settings;
using System;
using Engine.Utility;

/// <summary>
/// 卡片集顯示
/// 包含該卡片集所有卡片
/// </summary>
public class CardSet : IResourceItem
{
    /// <summary>
    /// Card ids of the set as returned by the settings table. They are filled once in the
    /// constructor and read by Cards on every access.
    /// </summary>
    private IList<int> _cardIds;

    #region Constructors

    public CardSet(int cardsetId)
    {
        // Ids below 1 are refused before the table lookup, so 0 or -3 throws
        // IndexOutOfRangeException and never reaches GetCards.
        if (cardsetId <= 0)
            throw new IndexOutOfRangeException("卡片集id[" + cardsetId + "]範圍錯誤");
        _cardIds = SBSettings.CardForm.GetCards(cardsetId);
        if (_cardIds.Count == 0)
            throw new IndexOutOfRangeException("卡片集id[" + cardsetId + "]中沒有任何卡片");
    }

    /// <summary>
    /// Takes the id from data[1][0], the first element of the second Json entry, and runs the same
    /// checks as the int constructor.
    /// </summary>
    public CardSet(Json data)
        : this(data[1][0].IntValue)
    {
    }

    /// <summary>
    /// 卡片集沒有數量概念, 所以也不會有任何作用
    /// </summary>
    public int Count { get; set; }

    public ResourceItemType ResourceType
    {
        get { return ResourceItemType.CARD; }
    }

    public string ResourceName
    {
        get { throw new System.NotSupportedException(); }
    }

    public Texture ResourceIcon
    {
        get { throw new System.NotSupportedException(); }
    }

    /// <summary>
    /// Always throws, so callers must not try to grant a card set through this path.
    /// </summary>
    public void AddToResource()
    {
        throw new System.NotSupportedException("卡片集無法加入資源中, 卡片資料必須由Server給定");
    }

    public GameObject AddResourceIconObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 沒有資源Icon物件(待補)", ResourceType));
    }

    public GameObject AddResourceSmallCardObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源小卡物件(待補)", ResourceType));
    }

    public GameObject AddResourceMediumCardObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源中卡物件(待補)", ResourceType));
    }

    public GameObject AddResourceBigCardObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源大卡物件(待補)", ResourceType));
    }

    /// <summary>
    /// 加入面板物件
    /// </summary>
    /// <param name="parent"></param>
    public GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源面板物件(待補)", ResourceType));
    }

    /// <summary>
    /// 組成此卡片集所有PlayerInfo物件
    /// </summary>
    public PlayerBase[] Cards
    {
        // Builds a new array on every read, with one new PlayerBase per stored id in table order.
        // A set of 3 ids yields 3 fresh objects each time, so keep the result if it is read in a
        // loop.
        get
        {
            List<PlayerBase> list = new List<PlayerBase>();
            for (var i = 0; i < _cardIds.Count; i++)
            {
                list.Add(new PlayerBase(_cardIds[i]));
            }

            return list.ToArray();
        }
    }

    #endregion
}

/// <summary>
/// 卡片集資源
/// </summary>
public class CardSetItem : IResourceItem
{
    private IList<int> _cardIds;

    #region Constructors

    public CardSetItem(int cardsetId)
    {
        if (cardsetId <= 0)
            throw new IndexOutOfRangeException("卡片集id[" + cardsetId + "]範圍錯誤");
        // Stored before the lookup so that ResourceIcon and CardSetItemIcon can look the set up
        // again by id.
        CardsetId = cardsetId;
        _cardIds = SBSettings.CardForm.GetCards(cardsetId);
        if (_cardIds.Count == 0)
            throw new IndexOutOfRangeException("卡片集id[" + cardsetId + "]中沒有任何卡片");
    }

    public CardSetItem(Json data)
        : this(data[1][0].IntValue)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// 卡片集id
    /// </summary>
    public int CardsetId { get; private set; }

    /// <summary>
    /// 卡片集沒有數量概念, 所以也不會有任何作用
    /// </summary>
    public int Count { get; set; }

    public ResourceItemType ResourceType
    {
        get { return ResourceItemType.CARD; }
    }

    public string ResourceName
    {
        get { return "卡片集"; }
    }

    public Texture ResourceIcon
    {
        get
        {
            // Looks the set up in CardForm by CardsetId. A null or empty IconPath gives a null
            // Texture instead of a load.
            string iconPath = SBSettings.CardForm[CardsetId].IconPath;
            if (!string.IsNullOrEmpty(iconPath))
            {
                // Strips the file extension and adds the images/ prefix, so a path such as
                // set01.png is loaded from Resources as images/set01.
                return (Texture)Resources.Load("images/" + StringExtension.ExRemoveExtension(iconPath));
            }
            return null;
        }
    }

    #endregion

    #region Public methods

    public void AddToResource()
    {
        throw new System.NotSupportedException("卡片集無法加入資源中, 卡片資料必須由Server給定");
    }

    /// <summary>
    /// 加入資源圖示物件
    /// </summary>
    /// <param name="parent"></param>
    public GameObject AddResourceIconObj(GameObject parent)
    {
        // Loads the CardSetItemIcon prefab, adds an instance under parent and hands this item to
        // its CardSetItemIcon component, which then fetches the icon texture.
        GameObject referenceObj = Resources.Load("ResourceItem/Icon/CardSetItemIcon", typeof(GameObject)) as GameObject;
        GameObject cardObj = parent.ExAddChild(referenceObj);
        cardObj.GetComponent<CardSetItemIcon>().ResetCard(this);
        return cardObj;
    }

    public GameObject AddResourceSmallCardObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源小卡物件(待補)", ResourceType));
    }

    public GameObject AddResourceMediumCardObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源中卡物件(待補)", ResourceType));
    }

    public GameObject AddResourceBigCardObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源大卡物件(待補)", ResourceType));
    }

    /// <summary>
    /// 加入面板物件
    /// </summary>
    /// <param name="parent"></param>
    public GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源面板物件(待補)", ResourceType));
    }

    /// <summary>
    /// 組成此卡片集所有PlayerInfo物件
    /// </summary>
    public PlayerBase[] Cards
    {
        get
        {
            List<PlayerBase> list = new List<PlayerBase>();
            for (var i = 0; i < _cardIds.Count; i++)
            {
                list.Add(new PlayerBase(_cardIds[i]));
            }

            return list.ToArray();
        }
    }

    #endregion
}
