/*
 * Lists store item ids, either all of them or filtered by StoreType, and reads each item's fields
 * from Json. Names and descriptions resolve through SBSettings.StringStore. Optional columns fall
 * back to -1 or 0. Price looks up a price tier column by purchase count.
 */
using System.Collections.Generic;

namespace Common.Settings.Tables
{
    public class StoreTable : TableBase<StoreTable.Row>
    {
        public IList<int> GetAllIDs()
        {
            IList<int> retList = new List<int>();

            string[] keys = _data.Keys;
            for (int i = 0; i < keys.Length; i++)
            {
                // Ids come back in Keys order, converted from their string form.
                retList.Add(System.Convert.ToInt32(keys[i]));
            }

            return retList;
        }

        public IList<int> GetIDsByType(StoreType type)
        {
            IList<int> retList = new List<int>();

            string[] keys = _data.Keys;
            for (int i = 0; i < keys.Length; i++)
            {
                int key = System.Convert.ToInt32(keys[i]);
                // Each row is fetched through the indexer and its Type enum compared; matching ids
                // keep Keys order.
                Row row = this[key];

                if (row.Type == type)
                {
                    retList.Add(key);
                }
            }

            return retList;
        }

        public class Row : TableRowBase
        {
            /// <summary>
            /// Id
            /// </summary>
            public int Id
            {
                // -1 when the id column is absent.
                get { return _data.ContainsKey("id") ? _data["id"].IntValue : -1; }
            }

            /// <summary>
            /// 名字
            /// </summary>
            public string Name
            {
                get { return SBSettings.StringStore[_data["name"].IntValue].Msg; }
            }

            /// <summary>
            /// Level
            /// </summary>
            public int Level
            {
                // Level and Limit both fall back to 0 when their column is absent.
                get { return _data.ContainsKey("level") ? _data["level"].IntValue : 0; }
            }

            /// <summary>
            /// 商品類別
            /// </summary>
            public StoreType Type
            {
                // The stored int is cast straight to StoreType, so a value with no enum member
                // still passes through.
                get { return (StoreType)_data["type"].IntValue; }
            }

            /// <summary>
            /// 功能值
            /// </summary>
            public int Value
            {
                get { return _data["value"].IntValue; }
            }

            /// <summary>
            /// 購買限制
            /// </summary>
            public int Limit
            {
                get { return _data.ContainsKey("limit") ? _data["limit"].IntValue : 0; }
            }

            /// <summary>
            /// 敘述
            /// </summary>
            public string Description
            {
                get { return SBSettings.StringStore[_data["description"].IntValue].Msg; }
            }

            /// <summary>
            /// 上傳圖
            /// </summary>
            public string Icon
            {
                get { return _data["icon"].StringValue; }
            }

            /// <summary>
            /// 商品數量
            /// </summary>
            public int Count
            {
                get { return _data["count"].IntValue; }
            }

            /// <summary>
            /// 販售幣值
            /// </summary>
            public ResourceItemType Currency
            {
                // The currency column is cast to ResourceItemType the same way.
                get { return (ResourceItemType)_data["currency"].IntValue; }
            }

            public int Price(int buyNum)
            {
                // A buyNum of 3 reads price_3.
                string key = "price_" + buyNum;

                if (_data.ContainsKey(key))
                {
                    return _data[key].IntValue;
                }

                // A missing price tier gives 0.
                return 0;
            }
        }
    }
}
