/*
 * Holds display rules for player statistics. Pitcher entries are read at key 1 + index and fielder
 * entries at key 101 + index. Each row gives a numeric format string and, for values above
 * HighValue or below LowValue, which CompareType applies.
 */
using UnityEngine;

namespace Common.Settings.Tables
{
    public class PlayerRecordsTable : TableBase<PlayerRecordsTable.Row>
    {
        /// <summary>
        /// 取得投手紀錄設定
        /// </summary>
        /// <param name="index">識別碼</param>
        /// <returns></returns>
        public Row GetPitcherValue(int index)
        {
            // Example: index 2 reads key 3, and GetFielderValue(2) reads key 103.
            return this[1 + index];
        }

        /// <summary>
        /// 取得野手紀錄設定
        /// </summary>
        /// <param name="index">識別碼</param>
        /// <returns></returns>
        public Row GetFielderValue(int index)
        {
            return this[101 + index];
        }

        /// <summary>
        /// Numbers stored in the "high_type" and "low_type" columns are cast to this enum; 0 is
        /// NONE.
        /// </summary>
        public enum CompareType
        {
            NONE = 0,
            VALUE_RED = 1,
            VALUE_GREEN = 2,
            PERCENT_RED = 3,
            PERCENT_GREEN = 4,
        }

        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            /// <summary>
            /// 格式
            /// </summary>
            public string Format
            {
                get
                {
                    int formatNumberic = _data["format"].IntValue;
                    // 0 means no format. Any other n becomes "f" + n, so 2 gives "f2", which as a
                    // .NET numeric format string means fixed-point with two decimals.
                    return formatNumberic == 0 ? string.Empty : "f" + formatNumberic;
                }
            }

            /// <summary>
            /// 高於此範圍比較種類
            /// </summary>
            public CompareType HighType
            {
                get { return (CompareType)_data["high_type"].IntValue; }
            }

            /// <summary>
            /// 上限範圍
            /// </summary>
            public float HighValue
            {
                get { return _data["high_value"].FloatValue; }
            }

            /// <summary>
            /// 低於此範圍比較種類
            /// </summary>
            public CompareType LowType
            {
                get { return (CompareType)_data["low_type"].IntValue; }
            }

            /// <summary>
            /// 下限範圍
            /// </summary>
            public float LowValue
            {
                get { return _data["low_value"].FloatValue; }
            }

        }
        #endregion

    }
}
