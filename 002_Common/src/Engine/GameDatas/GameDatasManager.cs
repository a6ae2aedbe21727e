/*
 * Holds a shared list of IGameDatas and clears each one on Clear. Initialize must run first,
 * because it creates the list that Clear walks.
 */
using System.Collections.Generic;

namespace Engine.GameDatas
{
    public class GameDatasManager
    {
        protected static IList<IGameDatas> _datasList;

        protected static void Initialize()
        {
            _datasList = new List<IGameDatas>();
        }

        public static void Clear()
        {
            foreach (IGameDatas data in _datasList)
            {
                data.Clear();
            }
        }
    }
}
