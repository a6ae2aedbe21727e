/*
 * Describes preset teams. Each row holds a team name id, a percent, a captain id, and per slot the
 * card id, born grade and level of fielders ("_bN" columns) and pitchers ("_pN" columns).
 * TotalAbility builds a PlayerWarDB for each fielder slot 1 to FIELDERS_NUMBER and each pitcher
 * slot 1 to PITCHER_NUMBER, then sums their TotalAbility.
 */
using Common.Players;
using Engine.Utility;
using UnityEngine;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 配置設定檔管理
    /// </summary>
    public class PlayerTeamTable : TableBase<PlayerTeamTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }

            /// <summary>
            /// 隊名Id
            /// </summary>
            public int TeamNameId
            {
                get { return _data["team_name"].IntValue; }
            }

            /// <summary>
            /// 隊名
            /// </summary>
            public string TeamName
            {
                // Resolved through SBSettings.StringTeam on each read, using TeamNameId as the
                // key.
                get { return SBSettings.StringTeam[TeamNameId].TeamName; }
            }

            /// <summary>
            /// 配置用的giveup percent
            /// </summary>
            public float Percent
            {
                // Passed unchanged to every PlayerWarDB built in TotalAbility.
                get { return _data["percent"].FloatValue; }
            }

            /// <summary>
            /// 隊長ID
            /// </summary>
            public int CaptainId
            {
                // Read as stored; nothing here checks that it matches any slot's card id.
                get { return _data["captain"].IntValue; }
            }

            /// <summary>
            /// 擺陣容野手稀有度
            /// </summary>
            /// <param name="order"></param>
            /// <returns></returns>
            public int FieldersBorn(int order)
            {
                // Born grade defaults to 1 when the slot has no "rank_bN" column, so a missing
                // entry still yields a usable grade.
                if (_data.ContainsKey("rank_b" + order))
                {
                    return _data["rank_b" + order].IntValue;
                }
                else
                {
                    return 1;
                }
               
            }

            /// <summary>
            /// 擺陣容野手等級
            /// </summary>
            /// <param name="order"></param>
            /// <returns></returns>
            public int FieldersLevel(int order)
            {
                // Level also defaults to 1 for a missing column.
                if (_data.ContainsKey("level_b" + order))
                {
                    return _data["level_b" + order].IntValue;
                }
                else
                {
                    return 1;
                }
            }

            /// <summary>
            /// 擺陣容野手ID
            /// </summary>
            /// <param name="order"></param>
            /// <returns></returns>
            public int FieldersID(int order)
            {
                // A missing "name_bN" column gives -1, and TotalAbility still passes that -1 to
                // PlayerWarDB.
                if (_data.ContainsKey("name_b" + order))
                {
                    return _data["name_b" + order].IntValue;
                }
                else
                {
                    return -1;
                }
              
            }

            /// <summary>
            /// 擺陣容投手稀有度
            /// </summary>
            /// <param name="order"></param>
            /// <returns></returns>
            public int PitcherBorn(int order)
            {
                // The pitcher getters follow the fielder rules with "_pN" columns: born and level
                // default to 1, and the id defaults to -1.
                if (_data.ContainsKey("rank_p" + order))
                {
                    return _data["rank_p" + order].IntValue;
                }
                else
                {
                    return 1;
                }
              
            }

            /// <summary>
            /// 擺陣容投手等級
            /// </summary>
            /// <param name="order"></param>
            /// <returns></returns>
            public int PitcherLevel(int order)
            {
                if (_data.ContainsKey("level_p" + order))
                {
                    return _data["level_p" + order].IntValue;
                }
                else
                {
                    return 1;
                }
            }

            /// <summary>
            /// 擺陣容投手ID
            /// </summary>
            /// <param name="order"></param>
            /// <returns></returns>
            public int PitcherID(int order)
            {
                if (_data.ContainsKey("name_p" + order))
                {
                    return _data["name_p" + order].IntValue;
                }
                else
                {
                    return -1;
                }
               
            }
            /// <summary>
            /// 隊伍總能力
            /// </summary>
            public int TotalAbility
            {
                get
                {
                    int rtnValue = 0;
                    // Slots are numbered from 1, so loop index i maps to order i + 1. For example,
                    // i = 0 reads "name_b1", "rank_b1" and "level_b1".
                    for (int i = 0; i < GameDefine.FIELDERS_NUMBER; ++i)
                    {
                        int order = i + 1;
                        // A new PlayerWarDB is created per slot on every read of TotalAbility, so
                        // the sum is recomputed each time rather than cached.
                        PlayerWarDB playerWar = new PlayerWarDB(
                            FieldersID(order),
                            FieldersBorn(order),
                            FieldersLevel(order), 
                            Percent);
                         rtnValue += playerWar.TotalAbility;
                    }

                    // Pitchers are added to the same running total after all fielders.
                    for (int i = 0; i < GameDefine.PITCHER_NUMBER; ++i)
                    {
                        int order = i + 1;
                        PlayerWarDB playerWar = new PlayerWarDB(
                            PitcherID(order),
                            PitcherBorn(order),
                            PitcherLevel(order), 
                            Percent);
                        rtnValue += playerWar.TotalAbility;
                    }
                    return rtnValue;
                }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public PlayerTeamTable()
        {
        }
        #endregion
    }
}
