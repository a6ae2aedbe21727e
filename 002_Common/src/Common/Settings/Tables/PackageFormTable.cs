/*
 * Describes item packages as numbered column groups: slot N has "type_N", "items_N", "quantity_N"
 * and "potential_N". Each getter builds its key from the index and returns 0 when the column is
 * absent. The package name is resolved from the string table only when its id is positive.
 */
using UnityEngine;
using Common.Chip;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 道具包設定檔管理
    /// </summary>
    public class PackageFormTable : TableBase<PackageFormTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            public string Name
            {
                get
                {
                    int nameId = _data["name"].IntValue;
                    if (nameId > 0)
                    {
                        return SBSettings.String[nameId].Msg;
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// This GetType(int) is an overload, not a replacement, of object.GetType(), because
            /// its parameter list differs.
            /// </summary>
            public int GetType(int index)
            {
                // Example: index 3 reads "type_3". A package with only two slots returns 0 for
                // index 3.
                string key = "type_" + index;
                if (_data.ContainsKey(key))
                {
                    return _data[key].IntValue;
                }
                return 0;
            }

            public int GetItem(int index)
            {
                string key = "items_" + index;
                if (_data.ContainsKey(key))
                {
                    return _data[key].IntValue;
                }
                return 0;
            }

            public int GetQuantity(int index)
            {
                string key = "quantity_" + index;
                if (_data.ContainsKey(key))
                {
                    return _data[key].IntValue;
                }
                return 0;
            }

            public int GetPotential(int index)
            {
                string key = "potential_" + index;
                if (_data.ContainsKey(key))
                {
                    return _data[key].IntValue;
                }
                return 0;
            }

        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public PackageFormTable()
        {
        }
        #endregion
    }
}
