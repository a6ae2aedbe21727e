/*
 * Supplies logo rows, each holding an id, an image URL and a name-image URL, all read as stored.
 * Count gives the number of entries in the table data, and every field is read as a string except
 * the integer id.
 */
using UnityEngine;

namespace Common.Settings.Tables
{
    public class LogoTable : TableBase<LogoTable.Row>
    {
        public LogoTable()
        {
        }

        /// <summary>
        /// 取得陣列長度
        /// </summary>
        public int Count
        {
            get { return _data.Count; }
        }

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

            public string ImageUrl
            {
                get { return _data["url"].StringValue; }
            }

            public string NameUrl
            {
                get { return _data["name_url"].StringValue; }
            }
        }
        #endregion
    }
}
