/*
 * Filters a list of player ids by camp. Each id is looked up in the shared player data to build a
 * PlayerDB, and its PlayerId is kept when the camp matches the chosen filter, or in every case for
 * ALL.
 */
using System.Collections.Generic;
using Common.Data;

/// <summary>
/// 篩選卡
/// </summary>
public class FilterCardMethod
{
    /// <summary>
    /// 陣營篩選
    /// </summary>
    public static IList<string> FilterCamp(IList<string> playerList, SelectFilter filter)
    {
        // A new list is returned and the input is left untouched; input order is kept, and a
        // filter value with no case yields an empty list.
        IList<string> new_list = new List<string>();
        for (int i = 0; i < playerList.Count; i++)
        {
            // Every id must be a key of AllPlayers, because the indexer is used directly.
            var playerdb = new Common.Players.PlayerDB(playerList[i], Common.Data.Datas.PlayerData.AllPlayers[playerList[i]]);
            switch (filter)
            {
                case SelectFilter.WEI:
                    if (playerdb.Camp == Common.Players.Enums.PlayerCamp.WEI)
                    {
                        new_list.Add(playerdb.PlayerId);
                    }
                    break;
                case SelectFilter.SHU:
                    if (playerdb.Camp == Common.Players.Enums.PlayerCamp.SHU)
                    {
                        new_list.Add(playerdb.PlayerId);
                    }
                    break;
                case SelectFilter.WU:
                    if (playerdb.Camp == Common.Players.Enums.PlayerCamp.WU)
                    {
                        new_list.Add(playerdb.PlayerId);
                    }
                    break;
                case SelectFilter.OTHER:
                    if (playerdb.Camp == Common.Players.Enums.PlayerCamp.OTHER)
                    {
                        new_list.Add(playerdb.PlayerId);
                    }
                    break;
                case SelectFilter.HAN:
                    if (playerdb.Camp == Common.Players.Enums.PlayerCamp.HAN)
                    {
                        new_list.Add(playerdb.PlayerId);
                    }
                    break;
                case SelectFilter.ALL:
                    new_list.Add(playerdb.PlayerId);
                    break;
            }
        }
        return new_list;
    }
}
