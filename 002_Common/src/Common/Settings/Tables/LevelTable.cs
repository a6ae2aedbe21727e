/*
 * Holds experience curves. Each row maps "level_N" columns to experience values, and born grades 1
 * to 9 use rows 10 to 18 (row 9 + born). GetExp reads one point, GetLevelAToBExp subtracts two
 * points, and GetLevelByExp climbs the curve until a level's value exceeds the player's
 * experience.
 */
using UnityEngine;
using Engine.Utility;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 等級設定檔管理
    /// </summary>
    public class LevelTable : TableBase<LevelTable.Row>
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

            public int Name
            {
                get { return (int) _data["name"]; }
            }

            public int Value(int level)
            {
                Json levelData = _data["level_" + level];
                // A null entry returns -1. For exp of -1 or more, GetLevelByExp never treats that
                // level as exceeding exp, so it counts as reached.
                if (levelData == null)
                    return -1;
                return levelData.IntValue;
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public LevelTable()
        {
        }

        /// <summary>
        /// 依據exp推算level
        /// </summary>
        /// <param name="born">G級</param>
        /// <param name="exp">exp</param>
        /// <param name="startLv">attendance starting level. 可無視exp直接得到之level. </param>
        /// <returns>Born G前等級</returns>
        public int GetLevelByExp(int born, int exp, int startLv = 1)
        {
            // The level cap is row `born` of SBSettings.Const. A startLv already above it returns
            // the cap at once.
            int maxLv = SBSettings.Const[born].Value.IntValue;
            if (startLv > maxLv)
                return maxLv;
            int rtnLevel = startLv;
            // Stops at the first level whose value is above exp. Example: values 0, 100, 250, exp
            // 180, startLv 1: level 3 needs 250 > 180, so 2 is returned. If no level exceeds exp,
            // the loop ends at maxLv + 1 and maxLv is returned.
            for (; rtnLevel <= maxLv; rtnLevel++)
            {
                if (GetExp(born, rtnLevel) > exp)
                {
                    break;
                }
            }

            // Never below startLv: if startLv itself needs more than exp, startLv is still
            // returned.
            return rtnLevel > startLv ? rtnLevel - 1 : startLv;
        }

        /// <summary>
        /// 取得G級前等級應有exp
        /// </summary>
        /// <param name="born">G級</param>
        /// <param name="level">Born G前等級</param>
        /// <returns>Born G前等級exp</returns>
        public int GetExp(int born, int level)
        {
            // Born outside 1 to 9 logs an error and yields 0 instead of reading a row outside 10
            // to 18.
            if (born > 9 || born < 1)
            {
                DebugEx.LogError("G超出範圍 : ", born);
                return 0;
            }

            return this[9 + born].Value(level);
        }

        /// <summary>
        /// 取得level(A => B)所需 exp
        /// </summary>
        /// <param name="born">G級</param>
        /// <param name="levelA">level A </param>
        /// <param name="levelB">level B</param>
        /// <returns>exp</returns>
        public int GetLevelAToBExp(int born, int levelA, int levelB)
        {
            if (born > 9 || born < 1)
            {
                DebugEx.LogError("G超出範圍 : ", born);
                return 0;
            }

            int expLevelA = GetExp(born, levelA);
            int expLevelB = GetExp(born, levelB);

            return expLevelB - expLevelA;
        }


        #endregion

    }
}
