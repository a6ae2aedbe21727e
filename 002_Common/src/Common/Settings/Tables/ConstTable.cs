/*
 * Wraps the constant settings table, whose rows are keyed by integer id. Each getter adds a fixed
 * offset to its argument to pick a row, then reads that row's "value" field. The team-count
 * methods scan the consecutive rows just above 9000 and compare each stored release level with the
 * caller's level.
 */
using UnityEngine;
using Engine.Utility;

namespace Common.Settings.Tables
{
    /// <summary>
    /// Const設定檔管理
    /// </summary>
    public class ConstTable : TableBase<ConstTable.Row>
    {
        /// <summary>
        /// Base offset for GetMaxBornLevel. At 1, born n reads row n.
        /// </summary>
        public const int G1_LEVEL = 1;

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

            public Json Value
            {
                get { return _data["value"]; }
            }
        }
        #endregion
        #region Property
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public ConstTable()
        {
        }

        public int GetMaxBornLevel(int born)
        {
            // Example: born 3 reads row 1 + 3 - 1 = 3. LevelTable.GetLevelByExp reads the same key
            // directly through SBSettings.Const[born].
            return this[G1_LEVEL + born - 1].Value.IntValue;
        }

        public double GetUpgradePoint(int born, int level)
        {
            // Linear in level: row 9 + born holds the per-level amount. So born 2 at level 5
            // returns row 11's value times 5.
            return this[9 + born].Value.DoubleValue * level;
        }

        public double GetGrantRatio(int born)
        {
            // Row 150 + born holds a percentage. Multiplying by 0.01 turns a stored 25 into 0.25.
            return this[150 + born].Value.DoubleValue * 0.01;
        }

        public int GetEvolutionCost(int born)
        {
            return this[70 + born].Value.IntValue;
        }

        public int GetEvolutionOpenLv(int born)
        {
            return this[160 + born].Value.IntValue;
        }

        public int GetEvolutionMaxBornLv(int star)
        {
            return this[170 + star].Value.IntValue;
        }

        public int GetMultipleTeamNum(int level)
        {
            // Returns the first i from 1 to TEAM_NUMBER - 1 whose release level, in row 9000 + i,
            // is still above level. If level reaches every checked threshold, it returns
            // TEAM_NUMBER. Example: with TEAM_NUMBER 3, rows 9001 = 10, 9002 = 20 and level 15, i
            // = 1 fails (15 < 10 is false) and i = 2 returns 2.
            for (int i = 1; i < GameDefine.TEAM_NUMBER; i++)
            {
                int releaseLevel = this[9000 + i].Value.IntValue;
                if (level < releaseLevel)
                {
                    return i;
                }
            }
            return GameDefine.TEAM_NUMBER;
        }

        public int GetNextMultipleReleaseLevel(int level)
        {
            // Same scan as GetMultipleTeamNum, but returns the first threshold strictly above
            // level. Once level has passed them all, it falls back to row 9000 + TEAM_NUMBER - 1,
            // so the result can then be at or below level.
            for (int i = 1; i < GameDefine.TEAM_NUMBER; i++)
            {
                int releaseLevel = this[9000 + i].Value.IntValue;
                if (releaseLevel > level)
                {
                    return releaseLevel;
                }
            }
            return this[9000 + (GameDefine.TEAM_NUMBER - 1)].Value.IntValue;
        }

        #endregion
    }
}
