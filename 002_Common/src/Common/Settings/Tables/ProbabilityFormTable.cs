/*
 * Turns a probability-form row into a flat list of resource items. Each row stores numbered slots
 * ("type_N", "items_N", "quantity_N"). ItemsNum counts slots from 1 until one lacks a positive
 * type or quantity. GetProbabilityFormContent builds each counted slot's item through SBResource
 * and expands card sets and chip sets into one entry per card or chip, each wrapped in a
 * ProbabilityFormStruct.
 */
using System.Collections.Generic;
using Common.Players;

/// <summary>
/// Holds one resource item for the list above, as a plain holder with a settable property.
/// </summary>
public class ProbabilityFormStruct
{
    public ProbabilityFormStruct(IResourceItem resourceItem)
    {
        ResourceItem = resourceItem;
    }

    public IResourceItem ResourceItem { get; set; }
}

namespace Common.Settings.Tables
{
    /// <summary>
    /// 機率表設定檔管理
    /// </summary>
    public class ProbabilityFormTable : TableBase<ProbabilityFormTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            public int Id
            {
                get
                {
                    if (_data.ContainsKey("id"))
                        return _data["id"].IntValue;
                    return -1;
                }
            }

            public int TypeId(int code)
            {
                if(_data.ContainsKey("type_" + code))
                    return _data["type_" + code].IntValue;
                // -1 marks a missing type column, which ItemsNum treats as the end of the slots.
                return -1;
            }

            public ResourceItemType Type(int code)
            {
                // Casts without a range check, so a missing slot gives (ResourceItemType)(-1).
                return (ResourceItemType) TypeId(code);
            }

            public int Item(int code)
            {
                if (_data.ContainsKey("items_" + code))
                    return _data["items_" + code].IntValue;
                return -1;
            }

            public int Quantity(int code)
            {
                if (_data.ContainsKey("quantity_" + code))
                    return _data["quantity_" + code].IntValue;
                // Quantity defaults to 0, not -1 like TypeId and Item.
                return 0;
            }

            /// <summary>
            /// 組合包數量
            /// </summary>
            public int ItemsNum
            {
                get
                {
                    int rtnValue = 0;
                    // Counting stops at the first gap: with slots 1, 2 and 4 filled, ItemsNum is 2
                    // and slot 4 is ignored. A slot whose quantity is 0 also ends the count.
                    while (true)
                    {
                        if(TypeId(rtnValue + 1) <= 0 || Quantity(rtnValue + 1) <= 0)
                            break;
                        rtnValue++;
                    }
                    return rtnValue;
                }
            }

            /// <summary>
            /// 解析成列表內容
            /// </summary>
            public IList<ProbabilityFormStruct> GetProbabilityFormContent
            {
                get
                {
                    // A new list is built on each read of this property.
                    IList<ProbabilityFormStruct> probabilityFormList = new List<ProbabilityFormStruct>();

                    int itemsNum = ItemsNum;
                    for (int i = 1; i <= itemsNum; i++)
                    {
                        int code = i; 
                        ResourceItemType resourceType = Type(code);
                        int itemId = Item(code);
                        int quantity = Quantity(code);

                        // The slot's type, quantity and item id go to SBResource, and the result
                        // is cast by type below.
                        IResourceItem item = 
                            SBResource.GetResoureItemFromPackage(resourceType, quantity, itemId);

                        switch (resourceType)
                        {
                            case ResourceItemType.CARD:
                                // The cast requires SBResource to return a CardSetItem for CARD;
                                // any other object here throws InvalidCastException.
                                CardSetItem cardSetItem = (CardSetItem) item;
                                Common.Players.PlayerBase[] cards = cardSetItem.Cards;
                                for (int j = 0; j < cards.Length; j++)
                                {
                                    probabilityFormList.Add(new ProbabilityFormStruct(cards[j]));
                                }
                                break;
                            case ResourceItemType.CHIP_SET:
                                // CHIP_SET is expanded the same way, into one entry per chip.
                                ChipSet chipSet = (ChipSet) item;
                                Common.Chip.ChipDB[] chips = chipSet.Chips;
                                for (int j = 0; j < chips.Length; j++)
                                {
                                    probabilityFormList.Add(new ProbabilityFormStruct(chips[j]));
                                }
                                break;
                            default:
                                // Every other type is added as a single entry.
                                probabilityFormList.Add(new ProbabilityFormStruct(item));
                                break;
                        }
                    }
                    return probabilityFormList;
                }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public ProbabilityFormTable()
        {
        }
        #endregion
    }
}
