/*
 * Base for resources that are only a type and an amount. The constructor reads Count from the
 * second Json entry. Subclasses supply ResourceType and decide in AddToResource how Count is
 * applied. Name and icon come from settings and Resources, keyed by the type's integer value. The
 * Add methods instantiate prefabs under a parent and pass this item to each prefab's view
 * component; the small card reuses the medium card and only rescales it.
 */
using UnityEngine;
using Common.Settings;
using Common.Chip;
using Engine.Utility;

/// <summary>
/// 可以numerical的道具
/// </summary>
public abstract class CountableResourceItem : IResourceItem
{
    public CountableResourceItem(Json db)
    {
        // db[1] must hold an integer count. No range check is done, so zero or negative counts are
        // kept as they are.
        Count = db[1].IntValue;
    }

    #region Properties

    /// <summary>
    /// 資源類型
    /// </summary>
    public abstract ResourceItemType ResourceType { get; }

    /// <summary>
    /// 卡片數量
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// 資源名稱
    /// </summary>
    public virtual string ResourceName
    {
        get { return SBSettings.Basic.GetResourceName(ResourceType); }
    }

    /// <summary>
    /// 資源圖示
    /// </summary>
    public virtual Texture ResourceIcon
    {
        // Loads synchronously. If no image exists at images/items/item_N, Resources.Load returns
        // null and so does this property.
        get { return (Texture)Resources.Load("images/items/item_" + (int)ResourceType); }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// 加入到可用資源內
    /// </summary>
    public abstract void AddToResource();

    /// <summary>
    /// 加入資源圖示物件
    /// </summary>
    /// <param name="parent"></param>
    public virtual GameObject AddResourceIconObj(GameObject parent)
    {
        GameObject referenceObj = Resources.Load("ResourceItem/Icon/CountableItemIcon", typeof(GameObject)) as GameObject;
        GameObject cardObj = parent.ExAddChild(referenceObj);
        cardObj.GetComponent<CountableItemIcon>().ResetCard(this);
        return cardObj;
    }

    /// <summary>
    /// 加入資源小卡物件
    /// </summary>
    /// <param name="parent"></param>
    public virtual GameObject AddResourceSmallCardObj(GameObject parent)
    {
        // Built from the medium card, then scaled to 65% in x and y with z kept at 1.
        GameObject obj = AddResourceMediumCardObj(parent);
        // 縮小物件
        obj.transform.localScale = new Vector3(.65f, .65f, 1f);
        return obj;
    }

    /// <summary>
    /// 加入資源中卡物件
    /// </summary>
    /// <param name="parent"></param>
    public virtual GameObject AddResourceMediumCardObj(GameObject parent)
    {
        GameObject referenceObj = Resources.Load("ResourceItem/MCard/CountableItemMediumCard", typeof(GameObject)) as GameObject;
        GameObject cardObj = parent.ExAddChild(referenceObj);
        cardObj.GetComponent<CountableItemMediumCard>().ResetCard(this);

        return cardObj;
    }

    /// <summary>
    /// 加入資源大卡物件
    /// </summary>
    /// <param name="parent"></param>
    public virtual GameObject AddResourceBigCardObj(GameObject parent)
    {
        GameObject referenceObj = Resources.Load("ResourceItem/BCard/CountableItemBigCard", typeof(GameObject)) as GameObject;
        GameObject cardObj = parent.ExAddChild(referenceObj);
        // The big card prefab must carry a CountableItemMediumCard component or a subclass of it,
        // since that is the component looked up and reset here.
        cardObj.GetComponent<CountableItemMediumCard>().ResetCard(this);

        return cardObj;
    }

    /// <summary>
    /// 加入面板物件
    /// </summary>
    /// <param name="parent"></param>
    public virtual GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
    {
        // The board prefab path is shared through ResourceItemBoard.PrefabeURL. Initialize then
        // builds the icon, title, colour and name from this item and data.
        GameObject referenceObj = Resources.Load(ResourceItemBoard.PrefabeURL, typeof(GameObject)) as GameObject;
        GameObject cardObj = parent.ExAddChild(referenceObj);
        cardObj.GetComponent<ResourceItemBoard>().Initialize(this, data);

        return cardObj;
    }

    #endregion
}
