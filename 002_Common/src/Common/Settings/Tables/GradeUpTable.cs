/*
 * Maps enhancement rows to four integer columns: "id", "host", "sacrifice" and "rate". Each is
 * read directly, with no lookups or defaults.
 */
using UnityEngine;
using Common.Players;
using Common.Chip;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 強化設定檔管理
    /// </summary>
    public class GradeUpTable : TableBase<GradeUpTable.Row>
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

            public int Host
            {
                get { return _data["host"].IntValue; }
            }

            public int Sacrifice
            {
                get { return _data["sacrifice"].IntValue; }
            }

            public int Rate
            {
                // Returned as stored; no conversion to a fraction is applied here.
                get { return _data["rate"].IntValue; }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public GradeUpTable()
        {
        }
        #endregion
    }
}
