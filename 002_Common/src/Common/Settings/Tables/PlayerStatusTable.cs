/*
 * Reads player status rows made of an id, a description string id, a float multiplier and a tip
 * icon name. Each is taken straight from its column, with no defaults or lookups.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Common.Settings.Tables
{
    public class PlayerStatusTable : TableBase<PlayerStatusTable.Row>
    {
        #region Table的Row
        public class Row : TableRowBase
        {
            public Row()
            {
            }
            /// <summary>
            /// Row Id
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }
            /// <summary>
            /// String Table Id
            /// </summary>
            public int DescriptionID
            {
                get
                {
                    // Returns the id, not the text; no string lookup happens here.
                    return _data["description"].IntValue;               
                }
            }

            /// <summary>
            /// 乘數
            /// </summary>
            public float Multiplier
            {
                // Read as float, so a fractional stored value keeps its fraction.
                get { return _data["multiplier"].FloatValue; }
            }

            /// <summary>
            /// Info圖示(右)
            /// </summary>
            public string Tip
            {
                get { return _data["tip"].StringValue;}
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public PlayerStatusTable()
        {
        }
        #endregion

    }
}
