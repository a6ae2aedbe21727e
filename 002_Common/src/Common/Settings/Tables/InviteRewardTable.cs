/*
 * Lists invite rewards. Each row names a reward package, a condition type with one parameter, a
 * required amount, and a tip resolved from the string table. GetInviteRewardsByType probes keys 1
 * to Count and returns those whose row id is above a given ladder value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 邀請禮包設定檔管理
    /// </summary>
    public class InviteRewardTable : TableBase<InviteRewardTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            public IResourceItem[]  Items
            {
                get
                {
                    // The "reward" column is a package id. Its items are built through SBResource
                    // on every read, not kept in the row.
                    int packageId = _data["reward"].IntValue;
                    IResourceItem[]  rewards = SBResource.GetResoureItemsFromPackage(packageId);
                    return rewards;
                }
            }

            /// <summary>
            /// 達成條件
            /// </summary>
            public int Need
            {
                get { return _data["need"].IntValue; }
            }
            /// <summary>
            /// 達到條件的類別
            /// </summary>
            public int ConditionType
            {
                get { return _data["cond_type"].IntValue; }
            }
            /// <summary>
            /// 條件值
            /// </summary>
            public int Condition_1
            {
                get { return _data["cond_param1"].IntValue; }
            }
            public string Tip
            {
                // The "string" column is an id into SBSettings.String, whose Msg is returned.
                get { return SBSettings.String[_data["string"].IntValue].Msg;}
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public InviteRewardTable()
        {
        }


        /// <summary>
        /// 傳入第幾個Id，取得這是屬於哪一種類別獎勵
        /// </summary>
        /// <returns></returns>
        public IList<int> GetInviteRewardsByType(int ladder = 0)
        {
            IList<int> rtn = new List<int>();

            // Only keys 1 to Count are probed: with rows 1, 2 and 5 (Count 3), row 5 is never
            // checked. ContainsKey skips holes inside that range.
            int countNumber = _data.Count;
            for (int i = 1; i <= countNumber; i++)
            {
                if(_data.ContainsKey(i))
                {
                    // A temporary Row is bound with SetData only to read its id. The key, not the
                    // id, is what gets collected. Example: ladder 2 with keys and ids 1, 2 and 3
                    // returns [3].
                    Row tableRow = new Row();
                    tableRow.SetData(_data[i]);
                    if(tableRow.Id > ladder)
                        rtn.Add(i);
                }
            }
            return rtn;
        }
        #endregion
    }
}
