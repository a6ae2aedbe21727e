/*
 * Keeps loaded objects in memory by key, each with a version and a StorageType, plus a list of
 * keys in insertion order. Add never stores StorageType.Not. Once the list reaches the limit it
 * evicts one older non-strong entry, and it replaces an entry only for a newer version or a
 * different storage type. Load hands out data only when the stored version is high enough. Clear
 * removes entries by storage level, while ClearAll empties everything.
 */
using System.Collections.Generic;

namespace Engine.Datas
{
    /// <summary>
    /// 歷史儲存道具
    /// </summary>
    public class DatasStorage
    {
        /// <summary>
        /// 歷史儲存上限
        /// </summary>
        private int _maxStorageNum = 0;

        /// <summary>
        /// 存取的Key列表
        /// </summary>
        private IList<string> _datasKey;

        /// <summary>
        /// 儲存的資料集
        /// </summary>
        private IDictionary<string, DataStruct> _datas;


        public DatasStorage(int maxStorageNum)
        {
            _maxStorageNum = maxStorageNum;
            _datasKey = new List<string>();
            _datas = new Dictionary<string, DataStruct>();
        }

        /// <summary>
        /// 儲存資料
        /// </summary>
        /// <param name="key">資源識別名詞</param>
        /// <param name="data">資源</param>
        /// <param name="ver">資源版本</param>
        /// <param name="storageType">儲存時效</param>
        public void Add(string key, object data, int ver, StorageType storageType)
        {
            switch (storageType)
            {
                case StorageType.Not:
                    break;

                case StorageType.WeakSave:
                case StorageType.StrongSave:
                    // With a limit of 50 and 50 keys listed, this first removes the oldest
                    // non-strong entry, so the count stays at 50.
                    CheckStorageSize();
                    if (_datas.ContainsKey(key))
                    {
                        // Example: with ver 2 WeakSave stored, adding ver 3 WeakSave replaces it,
                        // ver 2 WeakSave is refused, and ver 1 StrongSave replaces it because the
                        // type differs.
                        if (ver > _datas[key].Ver || storageType != _datas[key].StorageType)
                        {
                            Remove(key);
                        }
                        else
                        {
                            DebugEx.Log("DataStorage key [" , key , "] already exist.");
                            return;
                        }
                    }

                    _datas.Add(key, new DataStruct(data, ver, storageType));
                    // Re-adding a key moves it to the end of _datasKey, so the front holds the
                    // longest-stored entries and eviction reaches them first.
                    if (_datasKey.Contains(key))
                    {
                        _datasKey.Remove(key);
                    }
                    _datasKey.Add(key);

                    DebugEx.Log("DataStorage Size : ", _datas.Count, " [Add :", key, "]");
                    break;
            }
        }

        /// <summary>
        /// 移除指定儲存項目
        /// </summary>
        /// <param name="key">KEY</param>
        public void Remove(string key)
        {
            if (_datas.ContainsKey(key))
            {
                DebugEx.Log("DataStorage Remove [" , key , "] Ver [" , _datas[key].Ver , "]");
                _datas.Remove(key);

                if (_datasKey.Contains(key))
                {
                    _datasKey.Remove(key);
                }
            }
        }

        /// <summary>
        /// 依等級區分清除物件
        /// </summary>
        /// <param name="storageType">清除此等級(含)以下的物件</param>
        public void Clear(StorageType storageType)
        {
            // Iterates over a copy because Remove changes _datas during the loop.
            IDictionary<string, DataStruct> datas = new Dictionary<string, DataStruct>(_datas);

            foreach (KeyValuePair<string, DataStruct> d in datas)
            {
                // Relies on the enum's ordering: clearing WeakSave removes weak entries and keeps
                // any type ordered above it.
                if (d.Value.StorageType <= storageType)
                {
                    this.Remove(d.Key);
                }
            }
        }

        /// <summary>
        /// 清除所有物件
        /// </summary>
        public void ClearAll()
        {
            _datas.Clear();
            _datasKey.Clear();
        }

        /// <summary>
        /// 讀取檔案
        /// </summary>
        /// <param name="key">KEY</param>
        public object Load(string key, int ver)
        {
            object data = null;

            // Example: a stored ver 3 is returned for requests of ver 2 or 3 but not 4, so asking
            // for a newer version forces a reload.
            if (_datas.ContainsKey(key) && _datas[key].Ver >= ver)
            {
                data = _datas[key].Data;
            }

            return data;
        }

        /// <summary>
        /// 確認儲存空間
        /// </summary>
        private void CheckStorageSize()
        {
            if (_datasKey.Count >=  _maxStorageNum)
            {
                for (int i = 0; i < _datasKey.Count; i++)
                {
                    string key = _datasKey[i];
                    if (_datas.ContainsKey(key))
                    {
                        // Only entries below StrongSave are evicted, one per call. If every listed
                        // entry is StrongSave, nothing is removed and the add still goes ahead.
                        if (_datas[key].StorageType < StorageType.StrongSave)
                        {
                            Remove(key);
                            break;
                        }
                    }
                    else
                    {
                        DebugEx.LogWarning("Warning!! CheckStorageSize DataStorage key [", key, "] is not find.");
                    }
                }
            }
        }

        /// <summary>
        /// 儲存的資料結構
        /// </summary>
        public class DataStruct
        {
            public DataStruct(object data, int ver, StorageType storageType = StorageType.WeakSave)
            {
                Data = data;
                Ver = ver;
                this.StorageType = storageType;
            }

            public object Data { get; private set; }

            public int Ver { get; private set; }

            public StorageType StorageType { get; private set; }
        }
    }
}
