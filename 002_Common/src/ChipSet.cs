using UnityEngine;
using System;
using System.Collections.Generic;
using Common.Chip;
using Common.Settings;
using Engine.Utility;

/// <summary>
/// 碎片集資源: the chips of one chip form row, each with the set's count, as a package slot gives
/// them.
/// </summary>
public class ChipSet : IResourceItem
{
    private IList<int> _chipIds;

    #region Constructors

    /// <summary>
    /// Throws on an id of zero or less, and on a set that has no chips.
    /// </summary>
    public ChipSet(int chipsetId, int count)
    {
        if (chipsetId <= 0)
            throw new IndexOutOfRangeException("碎片集id[" + chipsetId + "]範圍錯誤");
        ChipsetId = chipsetId;
        Count = count;
        _chipIds = SBSettings.ChipForm.GetChips(chipsetId);
        if (_chipIds.Count == 0)
            throw new IndexOutOfRangeException("碎片集id[" + chipsetId + "]中沒有任何碎片");
    }

    /// <summary>
    /// A package slot's form, [CHIP_SET, [id, count]].
    /// </summary>
    public ChipSet(Json data)
        : this(data[1][0].IntValue, data[1][1].IntValue)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// 碎片集id
    /// </summary>
    public int ChipsetId { get; private set; }

    /// <summary>
    /// How many of each chip the set gives.
    /// </summary>
    public int Count { get; private set; }

    public ResourceItemType ResourceType
    {
        get { return ResourceItemType.CHIP_SET; }
    }

    public string ResourceName
    {
        get { return SBSettings.ChipForm[ChipsetId].Name; }
    }

    /// <summary>
    /// 組成此碎片集所有碎片
    /// </summary>
    public ChipDB[] Chips
    {
        // Each read allocates new ChipDB objects.
        get
        {
            List<ChipDB> list = new List<ChipDB>();
            for (var i = 0; i < _chipIds.Count; i++)
            {
                list.Add(new ChipDB(_chipIds[i], Count));
            }

            return list.ToArray();
        }
    }

    #endregion

    #region Public methods

    public void AddToResource()
    {
        throw new System.NotSupportedException("碎片集無法加入資源中, 碎片資料必須由Server給定");
    }

    public GameObject AddResourceIconObj(GameObject parent)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源圖示物件(待補)", ResourceType));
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

    public GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
    {
        throw new System.NotSupportedException(string.Format("{0} 加入資源面板物件(待補)", ResourceType));
    }

    #endregion
}
