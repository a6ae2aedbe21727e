/*
 * Holds a list of forbidden substrings and checks whether a given string contains any of them.
 * Rows are read by consecutive integer keys starting at 1.
 */
using UnityEngine;
using Engine.Utility;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 非法字表設定檔管理
    /// </summary>
    public class FilterZhTwTable : TableBase<FilterZhTwTable.Row>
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

            public string Msg
            {
                get { return _data["msg"].StringValue; }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// 資料表讀取
        /// </summary>
        public FilterZhTwTable()
        {
        }


        public Json getData
        {
            get { return _data; }
        }

        public bool checkDirtyWord(string targetStr)
        {
            // Until settings finish loading, it reports no match instead of reading rows.
            if (!Engine.Settings.SettingsManager.IsLoaded)
            {
                
                return false;
            }

            Json j2 = _data;
            int count = j2.Count;
            // Reads this[i + 1] for i from 0 to Count - 1, so it relies on rows being keyed 1 to
            // Count with no gaps. A match is any substring occurrence: entry "ab" matches "cabd".
            for (int i = 0; i < count; i++)
            {
                int j = i + 1;
                string msg = this[j].Msg;

                if (targetStr.IndexOf(msg) != -1)
                    return true;
            }
       

            return false;
        }


        #endregion
    }
}
