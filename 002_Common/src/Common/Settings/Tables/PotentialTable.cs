/*
 * Describes potentials. Each row holds an id, string ids for its name and description, a float
 * multiplier and a URL string, all read straight from their columns without lookups.
 */
using UnityEngine;

namespace Common.Settings.Tables
{
    public class PotentialTable : TableBase<PotentialTable.Row>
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

            public int NameId
            {
                get { return _data["name"].IntValue; }
            }

            public int DescriptionId
            {
                get { return _data["description"].IntValue; }
            }

            public float Multiplier
            {
                // Read as float; no scaling is applied here.
                get { return _data["multiplier"].FloatValue; }
            }

            public string Url
            {
                get { return _data["url"].StringValue; }
            }
        }
        #endregion
    }
}
