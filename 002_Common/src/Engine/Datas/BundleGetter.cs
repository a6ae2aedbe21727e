/*
 * Builds a cache-or-download request for an asset bundle file. GetData returns the downloaded
 * AssetBundle, or logs an error and returns null when nothing arrived.
 */
using System;
using UnityEngine;

namespace Engine.Datas
{
    /// <summary>
    /// Bundle讀取
    /// </summary>
    public class BundleGetter : BaseGetter
    {
        private string resKey;

        public BundleGetter(string key, int ver, string[] objectKeys = null)
            : base(key, ver)
        {            
            ObjectKeys = objectKeys;
        }

        public string[] ObjectKeys { get; private set; }

        public override string ResKey
        {
            get
            {
                return resKey.ExRemoveExtension();
            }
        }

        protected override void CreateRequest(string key, int ver)
        {
            // The caller's key is kept before the file name gains the "_Android.asset" suffix, so
            // ResKey follows the caller's key while Key returns the suffixed request name. This
            // runs from the base constructor, before ObjectKeys is assigned.
            resKey = key;
            key = key.ExRemoveExtension() + "_Android.asset";
            Request = new Loader.LoadRequest(Loader.LoadType.CacheOrDownload, key, ver);
        }

        public override object GetData()
        {
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the BundleGetter data is null.");
                return null;
            }

            return Request.Data.assetBundle;
        }

        public override Type GetDataType()
        {
            return typeof(AssetBundle);
        }
    }
}
