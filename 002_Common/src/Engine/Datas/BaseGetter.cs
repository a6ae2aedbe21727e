/*
 * Base for getters that pair a key and version with a loader LoadRequest. The constructor calls
 * the virtual CreateRequest so each subclass builds its own request, and Key and Ver are read back
 * from that request. GetData and GetDataType only log an error here and must be overridden.
 */
using System;

namespace Engine.Datas
{
    /// <summary>
    /// 資料取得
    /// </summary>
    public class BaseGetter
    {
        public Loader.LoadRequest Request { get; protected set; }

        /// <summary>
        /// Keys
        /// </summary>
        public string Key
        {
            get
            {
                return Request.FileName;
            }
        }

        public virtual string ResKey
        {
            get
            {
                return Key;
            }
        }

        public int Ver
        {
            get
            {
                return Request.Ver;
            }
        }

        public BaseGetter(string key, int ver)
        {
            // CreateRequest runs before any subclass constructor body, so overrides must not rely
            // on fields set there.
            CreateRequest(key, ver);
        }

        /// <summary>
        /// 攔截URL,確認副檔名
        /// </summary>
        protected virtual void CreateRequest(string key, int ver)
        {
            // Leaves Request null, in which case Key and Ver cannot be read.
            DebugEx.LogError("[Error] the function CreateRequest must be override.");
        }

        /// <summary>
        /// 取得物件, base函數無法執行,需要繼承
        /// </summary>
        public virtual object GetData()
        {
            DebugEx.LogError("[Error] the function GetData must be override.");
            return null;
        }

        /// <summary>
        /// 取得物件類型, base函數無法執行,需要繼承
        /// </summary>
        public virtual Type GetDataType()
        {
            DebugEx.LogError("[Error] the function GetType must be override.");
            return typeof(object);
        }
    }
}
