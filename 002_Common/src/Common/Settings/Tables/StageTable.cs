/*
 * Describes stage maps. GetLevelIDs lists the table keys up to 100. Each Row exposes a name,
 * unlock limits, a reward package and the part ids that make up the stage. Part slots 1 to 15 come
 * from part_N columns, and higher indexes map to part_sp_N columns through SPPartId. A missing
 * part is logged and returned as -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 闖關地圖
    /// </summary>
    public class StageTable : TableBase<StageTable.Row>
    {
        public IList<int> GetLevelIDs()
        {
            IList<int> retList = new List<int>();

            string[] keys = _data.Keys;
            if (keys != null)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    int key = System.Convert.ToInt32(keys[i]);

                    // Keys above 100 are left out, while 100 itself is kept; keys keep Keys order.
                    if (key <= 100)
                    {
                        retList.Add(key);
                    }
                }
            }

            return retList;
        }

        public class Row : TableRowBase
        {
            /// <summary>
            /// 名稱
            /// </summary>
            public int NameId
            {
                get { return _data["name"].IntValue; }
            }

            /// <summary>
            /// 名稱
            /// </summary>
            public string Name
            {
                // NameId is resolved through SBSettings.StringStage; this Name also prefixes the
                // error logs below.
                get { return SBSettings.StringStage[NameId].Msg; }
            }

            /// <summary>
            /// 等級
            /// </summary>
            public int LimitLv
            {
                get { return _data["limit_lv"].IntValue; }
            }

            /// <summary>
            /// 前一個副本完成度
            /// </summary>
            public int LimitStage
            {
                get { return _data["limit_stage"].IntValue; }
            }

            /// <summary>
            /// 前一個副本異魂數
            /// </summary>
            public int LimitSoul
            {
                get { return _data["limit_soal"].IntValue; }
            }

            /// <summary>
            /// 獎勵編號
            /// </summary>
            public int RewardId
            {
                get { return _data["reward"].IntValue; }
            }

            /// <summary>
            /// Reads the same reward column as RewardId, but expands the package into resource
            /// items.
            /// </summary>
            public IResourceItem[] Reward
            {
                get
                {
                    int packageid = _data["reward"].IntValue;
                    return SBResource.GetResoureItemsFromPackage(packageid);
                }
            }

            public int GetPartId(int partIdx)
            {
                // Only indexes above MaxPartNum use the special columns; index 15 still reads
                // part_15.
                if (partIdx > MaxPartNum)
                {
                    return SPPartId(partIdx);
                }

                if (_data.ContainsKey("part_" + partIdx))
                {
                    return _data["part_" + partIdx].IntValue;
                }

                DebugEx.LogError(Name + " 找不到對應的城池編號 " + partIdx);
                return -1;
            }

            private int SPPartId(int partIdx)
            {
                // Special slots restart at 1, so index 17 reads part_sp_2.
                int idx = partIdx - MaxPartNum;

                if (_data.ContainsKey("part_sp_" + idx))
                {
                    return _data["part_sp_" + idx].IntValue;
                }

                // The log shows the original partIdx, not the shifted idx.
                DebugEx.LogError(Name + " 找不到對應的活動城池編號 " + partIdx);
                return -1;
            }

            public int MaxPartNum
            {
                // Fixed at 15; it is not read from data.
                get { return 15; }
            }

            public int Icon
            {
                get { return _data["icon"].IntValue; }
            }
        }
    }
}
