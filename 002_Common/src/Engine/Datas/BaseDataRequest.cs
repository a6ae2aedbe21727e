/*
 * Base for requests handled by DatasManager.Load. It carries a key and version, a path for local
 * lookups and a path for downloading. Loaded objects are collected in a dictionary through AddData
 * and read back by key or through MainData. Subclasses choose whether local lookup applies and
 * must override GetData and GetDataType, which throw here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Loader;

namespace Engine.Datas
{
    /// <summary>
    /// 資料讀取要求
    /// </summary>
    public abstract class BaseDataRequest
    {        
        protected string _key;
        protected int _ver;
        protected IDictionary<string, object> _datas;

        public BaseDataRequest(string key, int ver)
        {
            _datas = new Dictionary<string, object>();

            _key = key;
            _ver = ver;
        }

        public virtual string ResPath
        {
            get
            {
                return _key.ExRemoveExtension();
            }
        }

        public virtual string DownloadPath
        {
            get
            {
                return _key;
            }
        }

        public virtual int Ver
        {
            get
            {
                return _ver;
            }
        }

        /// <summary>
        /// When this is false, DatasManager.Load skips Resources and the store and goes straight to
        /// loading.
        /// </summary>
        public virtual bool IsCheckLocal
        {
            get
            {
                return true;
            }
        }

        public void AddData(string key,object data)
        {
            // The first value for a key wins; later ones are logged and dropped.
            if (_datas.ContainsKey(key))
            {
                DebugEx.LogError("Err!! DataResultBuf key [" , key , "] already exist.");
                return;
            }
            _datas.Add(key, data);
        }
        
        /// <summary>
        /// Finds the result only when it was added under ResPath, as Load and LoadWebData do.
        /// </summary>
        public object MainData
        {
            get { return this[ResPath]; }
        }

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

        public virtual object GetData(LoadRequest request)
        {            
            throw new NotSupportedException("[Error] the function GetData must be override.");
        }

        public virtual Type GetDataType()
        {
            throw new NotSupportedException("[Error] the function GetType must be override.");
        }
    }
}
