/*
 * Reads potential range rows. Each holds an id, a rarity value from "rare", and a minimum and
 * maximum potential from "potential_min" and "potential_max", all returned as stored integers.
 */
using UnityEngine;

namespace Common.Settings.Tables
{
    public class PotentialRangeTable : TableBase<PotentialRangeTable.Row>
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

            public int Rare
            {
                get { return _data["rare"].IntValue; }
            }

            public int PotentialMin
            {
                get { return _data["potential_min"].IntValue; }
            }

            public int PotentialMax
            {
                get { return _data["potential_max"].IntValue; }
            }
        }
        #endregion
    }
}
