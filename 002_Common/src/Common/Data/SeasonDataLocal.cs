/*
 * Adds IGameDatas to SeasonData; Clear is empty, so calling it keeps all season state.
 */
using UnityEngine;

using Common.Settings;
using Common.Settings.Tables;
using Common.Players;

namespace Common.Data
{
    public partial class SeasonData
    {
        
    }

    public partial class SeasonData : IGameDatas
    {
        public void Clear()
        {
        }
    }
}
