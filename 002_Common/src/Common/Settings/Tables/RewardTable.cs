/*
 * Reads a reward table whose rows are grouped by key range: 2001 upward, 3001 upward, 5000 plus
 * the user level, and 7001 to 7010. The range scans build Row objects by hand with SetData rather
 * than through the indexer. The two open-ended scans stop at the first missing key, so those
 * ranges must be numbered without gaps. A Row's Items expands items_1 into resource items through
 * SBResource.
 */
using System.Collections.Generic;
using Engine.Utility;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 定時定量發送獎勵表
    /// </summary>
    public class RewardTable : TableBase<RewardTable.Row>
    {
        public Row[] GetOnlineRewardRows()
        {
            List<Row> rewardRows = new List<Row>();

            int min = 1;
            int max = 999;
            // Covers keys 2001 to 2999; a gap at 2003 returns only rows 2001 and 2002.
            for (int i = min; i <= max; i++)
            {
                int key = 2000 + i;
                Json data = _data[key];

                if (data != null)
                {
                    Row row = new Row();
                    row.SetData(data);
                    rewardRows.Add(row);
                }
                else
                {
                    break;
                }
            }

            return rewardRows.ToArray();
        }

        public int ActivityBasePoint(int value)
        {
            // Both helpers read constants by offset. A value of 2 reads Const[3103] here and
            // Const[3003] in ActivityFinishTimes.
            return (int)SBSettings.Const[3101 + value].Value;
        }

        public int ActivityFinishTimes(int value)
        {
            return (int)SBSettings.Const[3001 + value].Value;
        }

        public Row[] GetActivityRewardRows()
        {
            // The user's level selects a base package id from Level[29]. Row 3001+i then gets
            // items_1 = base + i, so base 400 gives 400, 401 and 402 for the first three rows.
            int bRewardId = SBSettings.Level[29].Value(Common.Data.Datas.UserData.Level);
            List<Row> bList = new List<Row>();

            int min = 0;
            int max = 999;
            for (int i = min; i <= max; i++)
            {
                int key = 3000 + i + 1;

                //為其他功能的獎勵Id預留空間
                Json data = _data[key];

                if (data != null)
                {
                    // items_1 is overwritten on every call, so Items on the returned rows resolves
                    // to the level-based package and not the stored value.
                    data["items_1"] = (Json)(bRewardId + i);

                    Row row = new Row();
                    row.SetData(data);
                    bList.Add(row);
                }
                else
                {
                    break;
                }
            }

            return bList.ToArray();
        }

        public Row GetCurrentLevelRewardRow()
        {
            // Level 12 reads row 5012.
            return this[5000 + Common.Data.Datas.UserData.Level];
        }

        public IList<int> GetInviteRewardsByType(int ladder = 0)
        {
            IList<int> bList = new List<int>();

            int max = 10;
            // Unlike the other scans, this loop checks all ten keys and skips gaps.
            for (int i = 1; i <= max; i++)
            {
                int key = 7000 + i;

                if (_data.ContainsKey(key))
                {
                    Row row = new Row();
                    row.SetData(_data[key]);

                    // Keeps rows with Ladder strictly above the argument; ladder 2 keeps Ladder 3
                    // and up. Keys are returned, not rows.
                    if (row.Ladder > ladder)
                    {
                        bList.Add(key);
                    }
                }
            }

            return bList;
        }

        public class Row : TableRowBase
        {
            /// <summary>
            /// Id
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            public int Ladder
            {
                get { return _data["ladder"].IntValue; }
            }

            /// <summary>
            /// 參數 | 等級達成 | 探索達成
            /// </summary>
            public int Param
            {
                get { return _data["param"].IntValue; }
            }

            public IResourceItem[] Items
            {
                get
                {
                    int packageid = _data["items_1"].IntValue;
                    // items_1 holds a package id, which is expanded into resource items.
                    return SBResource.GetResoureItemsFromPackage(packageid);
                }
            }
        }
    }
}
