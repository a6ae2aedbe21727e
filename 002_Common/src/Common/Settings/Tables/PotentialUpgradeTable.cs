/*
 * Holds potential upgrade rows whose rates sit in "sacrifice_N" columns, one per sacrificed
 * potential value.
 */
using UnityEngine;

namespace Common.Settings.Tables
{
    public class PotentialUpgradeTable : TableBase<PotentialUpgradeTable.Row>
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

            public int Rate(int sacrificePotential)
            {
                string strSacrificePotential = "sacrifice_" + sacrificePotential;
                // A missing column returns 0, e.g. Rate(4) on a row without "sacrifice_4" gives 0.
                if(!_data.ContainsKey(strSacrificePotential))
                    return 0;
                return _data[strSacrificePotential].IntValue;
            }
        }
        #endregion
    }
}
