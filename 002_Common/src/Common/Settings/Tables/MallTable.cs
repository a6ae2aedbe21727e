/*
 * Describes mall items. Every Row getter first checks that its column exists and otherwise returns
 * a fixed default, so rows may omit any column. Most numbers default to 0 and strings to empty,
 * while Id defaults to -1, Limit to 1, StrId to 2007 and Currency to NONE. GetIDsByCurrency walks
 * every key of the table and keeps those whose row currency equals the requested type.
 */
using System;
using System.Collections.Generic;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 商城設定檔管理
    /// </summary>
    public class MallTable : TableBase<MallTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            #region Property
            public int Id
            {
                get 
                { 
                    // -1 marks a row with no "id" column.
                    if (_data.ContainsKey("id"))
                        return _data["id"].IntValue;
                    return -1;
                }
            }

            public string Name
            {
                get 
                { 
                    if (_data.ContainsKey("name"))
                        return _data["name"].StringValue;
                    return string.Empty;
                }
            }

            public long OnShelves
            {
                get
                {
                    // Checked with ContainsKey first, so a missing column returns 0 instead of
                    // reading an absent entry; the getters below follow the same pattern.
                    if (_data.ContainsKey("onShelves"))
                        return _data["onShelves"].LongValue;
                    return 0;
                }
            }

            public long Shelves
            {
                get
                {
                    if (_data.ContainsKey("shelves"))
                        return _data["shelves"].LongValue;
                    return 0;
                }
            }

            public int LimitDgScore
            {
                get
                {
                    // The score, season, stage and PVP limit fields all default to 0 when their
                    // column is absent.
                    if (_data.ContainsKey("limit_dg_score"))
                        return _data["limit_dg_score"].IntValue;
                    return 0;
                }
            }

            public int LimitSeason
            {
                get 
                {
                    if (_data.ContainsKey("limit_season"))
                        return _data["limit_season"].IntValue;
                    return 0;
                }
            }

            public int LimitStage
            {
                get
                {
                    if (_data.ContainsKey("limit_stage"))
                        return _data["limit_stage"].IntValue;
                    return 0;
                }
            }

            public int LimitPVP
            {
                get
                {
                    if (_data.ContainsKey("limit_pvp"))
                        return _data["limit_pvp"].IntValue;
                    return 0;
                }
            }

            public int Limit
            {
                get 
                {
                    if (_data.ContainsKey("limit"))
                        return _data["limit"].IntValue;
                    // Unlike the other numeric fields, this one defaults to 1 rather than 0 when
                    // absent.
                    return 1;
                }
            }

            /// <summary>
            /// 貨幣類別(如鑽,球,是)
            /// </summary>
            public ResourceItemType Currency
            {
                get 
                {
                    if (_data.ContainsKey("currency"))
                    {
                        // The stored integer is cast to ResourceItemType without a range check, so
                        // an unlisted number yields an unnamed enum value.
                        return (ResourceItemType) _data["currency"].IntValue;
                    }
                    return ResourceItemType.NONE;
                }
            }

            public string CurrencyName
            {
                get
                {
                    if (_data.ContainsKey("currency"))
                    {
                        // Uses the same "currency" number as a key into SBSettings.Basic to fetch
                        // the display name, so a currency value must also be a Basic id.
                        int basicId = _data["currency"].IntValue;
                        return SBSettings.Basic[basicId].Name;
                    }
                    return string.Empty;
                }
            }

            public int Money
            {
                get
                {
                    if (_data.ContainsKey("money"))
                        return _data["money"].IntValue;
                    return 0;
                }
            }

            public int MoneyTen
            {
                get
                {
                    if (_data.ContainsKey("money_ten"))
                        return _data["money_ten"].IntValue;
                    return 0;
                }
            }

            /// <summary>
            /// The "items" column is read as a single integer, not a list.
            /// </summary>
            public int Items
            {
                get 
                { 
                    if (_data.ContainsKey("items"))
                        return _data["items"].IntValue;
                    return 0;
                }
            }

            public int Type
            {
                get
                {
                    if (_data.ContainsKey("type"))
                        return _data["type"].IntValue;
                    return 0;
                }
            }

            public int CardId
            {
                get
                {
                    // The card id is stored under "pid".
                    if (_data.ContainsKey("pid"))
                        return _data["pid"].IntValue;
                    return 0;
                }
            }

            public int StrId
            {
                get
                {
                    if (_data.ContainsKey("str_id"))
                        return _data["str_id"].IntValue;
                    // 2007 is returned only when the row has no "str_id" column.
                    return 2007;
                }
            }

            public string Pic
            {
                get
                {
                    if (_data.ContainsKey("pic"))
                        return _data["pic"].StringValue;
                    return string.Empty;
                }
            }
            #endregion
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public MallTable()
        {
        }

        /// <summary>
        /// 傳入類別，取得這些道具的id清單
        /// </summary>
        /// <param name="currencyType"></param>
        /// <returns></returns>
        public IList<int> GetIDsByCurrency(ResourceItemType currencyType)
        {
            IList<int> list = new List<int>();

            // Keys arrive as strings and are parsed to int. A null key array gives an empty list,
            // and the result keeps key-array order.
            string[] keysArray = _data.Keys;
            if (keysArray != null)
            {
                for (int i = 0; i < keysArray.Length; i++)
                {
                    int id = Convert.ToInt32(keysArray[i]);
                    // Each key is looked up again through the indexer to get a Row. Rows without
                    // "currency" read as NONE, so asking for NONE returns them too.
                    if (this[id].Currency == currencyType)
                    {
                        list.Add(id);
                    }
                }
            }

            return list;
        }
        #endregion

    }
}
