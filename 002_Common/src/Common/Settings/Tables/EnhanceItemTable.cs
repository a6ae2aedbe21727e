/*
 * Describes enhancement items. Each row holds string ids for its name and effect text, an icon
 * name and the amount stored in "mete". GetItemIDs lists every key of the table as integers.
 */
using System;
using System.Collections.Generic;
using Common.Players;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 強化道具表設定檔管理
    /// </summary>
    public class EnhanceItemTable : TableBase<EnhanceItemTable.Row>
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

            /// <summary>
            /// 介紹 - 道具名稱
            /// </summary>            
            public int NameId
            {
                get { return _data["name"].IntValue; }
            }

            /// <summary>
            /// 介紹 - 道具效果
            /// </summary>            
            public int AbilityId
            {
                get { return _data["ability"].IntValue; }
            }

            /// <summary>
            /// 加強選手可提供經驗值
            /// </summary>
            public int Mete
            {
                get { return _data["mete"].IntValue; }              
            }

            /// <summary>
            /// 道具圖示
            /// </summary>
            public string Icon
            {
                get { return _data["icon"].StringValue; }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public EnhanceItemTable()
        {
        }

        public IList<int> GetItemIDs()
        {
            IList<int> itemIDs = new List<int>();
            // Row keys come back as strings, so each is parsed with Convert.ToInt32. A key that is
            // not a number would throw FormatException.
            string[] keysArray = _data.Keys;
            // A null key array yields an empty list rather than an exception.
            if (keysArray != null)
            {
                for (int i = 0; i < keysArray.Length; i++)
                {
                    // The list keeps the order of the key array, so no sorting by id is applied.
                    itemIDs.Add(Convert.ToInt32(keysArray[i]));
                }
            }

            return itemIDs;
        }
        #endregion

    }
}
