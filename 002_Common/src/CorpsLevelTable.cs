/*
 * Describes corps levels. Each row holds the level, its upgrade cost, the member limit and four
 * per-rank member counts. GetLength returns the entry count.
 */
using UnityEngine;

public class CorpsLevelTable : TableBase<CorpsLevelTable.Row>
{
    public CorpsLevelTable()
    {

    }

    /// <summary>
    /// 取得資料總筆數
    /// </summary>
    /// <returns>總筆數</returns>
    public int GetLength()
    {
        int length = _data.Count;
        return length;
    }

    #region Table的Row
    public class Row : TableRowBase
    {
        public Row()
        {
        }

        public int Level
        {
            get
            {
                return _data["level"].IntValue;
            }
        }

        public int UpGraadeCost
        {
            get
            {
                return _data["cost"].IntValue;
            }
        }

        public int MemberLimit
        {
            get
            {
                // Read from "memberLimit"; nothing here checks it against the sum of the four
                // member counts.
                return _data["memberLimit"].IntValue;
            }
        }

        public int LeaderAmount
        {
            get
            {
                // The four counts map to numbered columns: LeaderAmount reads "member1",
                // LeaderSecAmount "member2", AdvancedAmount "member3" and BasicAmount "member4".
                return _data["member1"].IntValue;
            }
        }

        public int LeaderSecAmount
        {
            get
            {
                return _data["member2"].IntValue;
            }
        }

        public int AdvancedAmount
        {
            get
            {
                return _data["member3"].IntValue;
            }
        }

        public int BasicAmount
        {
            get
            {
                return _data["member4"].IntValue;
            }
        }
    }
    #endregion
}
