/*
 * Reads a row's numbered reward slots: slot n lives in the fields type_n, items_n and quantity_n,
 * and each getter builds the key from the index.
 */
using Common.Settings.Tables;
using Engine.Utility;
using UnityEngine;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 活動獎勵
    /// </summary>
    public class ActivityRewardTable : TableBase<ActivityRewardTable.Row>
    {
        public class Row : TableRowBase
        {
            /// <summary>
            /// A missing type_n yields ResourceItemType.NONE, and a missing items_n or quantity_n
            /// yields 0. Callers can therefore probe past the last slot: GetType(3) on a row
            /// holding only type_1 and type_2 returns NONE.
            /// </summary>
            public ResourceItemType GetType(int index)
            {
                if (_data.ContainsKey("type_" + index))
                {
                    return (ResourceItemType)_data["type_" + index].IntValue;
                }

                return ResourceItemType.NONE;
            }

            public int GetItems(int index)
            {

                if (_data.ContainsKey("items_" + index))
                {
                    return _data["items_" + index].IntValue;
                }

                return 0;
            }

            public int GetQuantity(int index)
            {

                if (_data.ContainsKey("quantity_" + index))
                {
                    return _data["quantity_" + index].IntValue;
                }

                return 0;
            }


        }
    }


}
