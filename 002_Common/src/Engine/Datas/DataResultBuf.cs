/*
 * Collects loaded objects by resource path. AddData keeps the first value stored for a key and
 * logs any duplicate. The indexer returns null for absent keys, so a stored null cannot be told
 * apart from a missing entry. BundleControl's name-based loaders fill it.
 */
using System.Collections.Generic;

namespace Engine.Datas
{
    /// <summary>
    /// 保存結果
    /// </summary>
    public class DataResultBuf
    {
        /// <summary>
        /// 資料目錄
        /// </summary>
        private IDictionary<string, object> _datas;

        public DataResultBuf()
        {
            _datas = new Dictionary<string, object>();
        }

        /// <summary>
        /// 加入資料
        /// </summary>
        /// <param name="key">ResourcePath</param>
        /// <param name="data">讀取到的資料</param>
        public void AddData(string key,object data)
        {
            if (_datas.ContainsKey(key))
            {
                DebugEx.LogError("Err!! DataResultBuf key [" , key , "] already exist.");
                return;
            }
            _datas.Add(key, data);
        }

        /// <summary>
        /// 以key取得資料值
        /// </summary>
        /// <param name="key">Resource Path</param>
        public object this[string key]
        {
            get
            {
                return _datas.ContainsKey(key) ? _datas[key] : null;
            }
        }

        public int Count
        {
            get { return _datas.Count; }
        }
    }
}
