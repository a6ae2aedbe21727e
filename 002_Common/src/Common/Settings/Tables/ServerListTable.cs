/*
 * Exposes the server list table: the ids of all listed servers, the newest id, and each row's
 * connection columns. IsGetData reports whether the table Json is set. StoreUrl depends on it,
 * returning a fixed store address once data exists and an empty string before.
 */
using System.Collections.Generic;

namespace Common.Settings.Tables
{
    /// <summary>
    /// 1 ~ 99為測試用
    /// 駐留Server等待連線
    /// 探索副本地圖入口 | 伺服器列表開關
    /// </summary>
    public class ServerListTable : TableBase<ServerListTable.Row>
    {
        public bool IsGetData
        {
            get { return _data != null; }
        }

        public IList<int> GetServerIDs()
        {
            IList<int> retList = new List<int>();

            // Ids follow Keys order; null Keys give an empty list, and a non-numeric key throws.
            string[] keys = _data.Keys;
            if (keys != null)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    retList.Add(System.Convert.ToInt32(keys[i]));
                }
            }

            return retList;
        }

        /// <summary>
        /// 取得最新 Server Id
        /// </summary>
        public int GetNewServerId
        {
            get
            {
                // -1 when there are no keys.
                if (_data.Keys == null || _data.Keys.Length == 0)
                {
                    return -1;
                }

                // Takes the last entry of Keys, not the numeric maximum. With keys "3" and "10",
                // it returns 10 only because "10" is listed last.
                return System.Convert.ToInt32(_data.Keys[_data.Keys.Length - 1]);
            }
        }

        public string StoreUrl
        {
            get
            {
                return IsGetData ? "https://play.google.com/store/apps/details?id=com.example.ballgame" : string.Empty;
            }
        }

        public class Row : TableRowBase
        {
            /// <summary>
            /// Id
            /// </summary>
            public int Id
            {
                get { return _data["id"].IntValue; }
            }

            /// <summary>
            /// 伺服器名稱
            /// </summary>
            public string Title
            {
                get
                {
                    // Title is optional; a missing title column gives an empty string.
                    if (_data.ContainsKey("title"))
                    {
                        return _data["title"].StringValue;
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// Server路徑
            /// </summary>
            public string ServerUrl
            {
                // ServerUrl, PatchUrl and the chat fields read their columns with no presence
                // check, unlike Title.
                get { return _data["server"].StringValue; }
            }

            /// <summary>
            /// 更新包路徑
            /// </summary>
            public string PatchUrl
            {
                get { return _data["patch"].StringValue; }
            }

            /// <summary>
            /// 聊天室IP
            /// </summary>
            public string CahtIp
            {
                get { return _data["caht_ip"].StringValue; }
            }

            /// <summary>
            /// 聊天室端口
            /// </summary>
            public int CahtPort
            {
                get { return _data["chat_port"].IntValue; }
            }
        }
    }
}
