/*
 * Describes ranking rewards: a name and description resolved from string ids, a type, a ladder,
 * rank bounds, a package id from "items_1" and an icon. The table is declared over
 * PVPRewardTable.Row, so its indexer yields that class's rows. The nested Row here has the same
 * members and column names.
 */
using UnityEngine;
using Common.Chip;

namespace Common.Settings.Tables
{
    /// <summary>
    /// PVP 排行獎勵設定檔管理
    /// </summary>
    public class PVPRankRewardTable : TableBase<PVPRewardTable.Row>
    {
        public int Count
        {
            get
            {
                return _data.Count;
            }
        }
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
                    // An id of 0 or below gives an empty string without touching
                    // SBSettings.String. Description follows the same rule.
                    if (nameId > 0)
                    {
                        return SBSettings.String[nameId].Msg;
                    }
                    return string.Empty;
                }
            }

            public string Description
            {
                get
                {
                    int desId = _data["description"].IntValue;
                    if (desId > 0)
                    {
                        return SBSettings.String[desId].Msg;
                    }
                    return string.Empty;
                }
            }

            public int Type
            {
                get { return _data["type"].IntValue; }
            }

            public int Ladder
            {
                // Uses an explicit conversion from the Json entry instead of IntValue, as RankMin
                // and RankMax do.
                get { return (int)_data["ladder"]; }
            }

            /// <summary>
            /// 最小排名
            /// </summary>
            public int RankMin
            {
                get { return (int) _data["rank_min"]; }
            }
            /// <summary>
            /// 最大排名
            /// </summary>
            public int RankMax
            {
                get { return (int)_data["rank_max"]; }
            }
            /// <summary>
            /// 道具包
            /// </summary>
            public int PackageId
            {
                // Only the first package column, "items_1", is read.
                get { return _data["items_1"].IntValue; }
            }

            public string Icon
            {
                get { return _data["icon"].StringValue; }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public PVPRankRewardTable()
        {
        }
        #endregion
    }
}
