/*
 * Finds data for a request in a fixed order: Resources (only for version 1 and below), then the
 * in-memory DatasStorage, then a download. The download is either a whole asset bundle whose
 * objects are then loaded, or a single web resource. Found data is written into the request, and
 * data downloaded through Load also goes into the storage under its resource path, version and
 * storage type. State is static: Initialize must run first, and the bundle control's IsLoadData
 * flag serialises bundle work across coroutines.
 */
using System;
using System.Collections;
using Engine.Loader;
using UnityEngine;

namespace Engine.Datas
{
    /// <summary>
    /// 資料獲得 : Resources.Load, 網路下載
    /// </summary>
    public class DatasManager
    {
        /// <summary>
        /// 儲存道具
        /// </summary>
        private static DatasStorage _datasStorage;

        /// <summary>
        /// Bundle道具
        /// </summary>
        private static BundleControl _bundleControl;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="maxStorageNum">保留dataStorage上限</param>
        public static void Initialize(int maxStorageNum = 50)
        {
            // Every other member dereferences these two fields, so calling anything before
            // Initialize throws.
            _datasStorage = new DatasStorage(maxStorageNum);
            _bundleControl = new BundleControl();
        }

        /// <summary>
        /// 移除指定物件
        /// </summary>
        /// <param name="key">物件key</param>
        public static void RemoveStorage(string key)
        {
            _datasStorage.Remove(key);
        }

        /// <summary>
        /// 移除弱儲存物件
        /// </summary>
        public static void ClearWeak()
        {
            _datasStorage.Clear(StorageType.WeakSave);
            // Removing storage entries only drops references; UnloadUnusedAssets then lets Unity
            // free assets that nothing else still uses.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 移除強+弱儲存物件
        /// </summary>
        public static void ClearAll()
        {
            _datasStorage.ClearAll();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 移除Bundle
        /// </summary>
        /// <param name="isDestoryObject">移除Map物件</param>
        public static void RemoveBundle(bool isDestoryObject = false)
        {
            // false unloads the bundle but keeps objects already loaded from it; true destroys
            // them too.
            _bundleControl.Clear(isDestoryObject);
        }

        #region 額外區
        /// <summary>
        /// 預載圖片 : 快取在記憶體
        /// </summary>
        /// <param name="key">路徑 for Resources.Load</param>
        /// <param name="ver">版本號,1 for Resources.Load, else for 讀取bundle</param>
        public static IEnumerator PreloadTexture(string key, int ver, StorageType storageType = StorageType.WeakSave)
        {
            // Returns Load's enumerator without starting it, so the caller must run it as a
            // coroutine.
            return Load(new TextureDataRequest(key, ver), storageType);
        }

        /// <summary>
        /// 預載Bundle : 快取在硬碟
        /// </summary>
        /// <param name="bundleName">路徑 for Resources.Load, else for 讀取bundle</param>
        public static IEnumerator PreloadAssetBundle(string bundleName, int bundleVer)
        {
            // Waits for any running bundle operation, since a new bundle load would otherwise
            // unload a bundle another coroutine is still reading objects from.
            while (_bundleControl.IsLoadData)
                yield return null;

            _bundleControl.IsLoadData = true;

            // No object keys are given, so only the bundle is fetched and held in BundleControl;
            // nothing goes into the storage.
            yield return CoroutineEx.StartCoroutine(LoadAssetBundle(new BundleDataRequest(bundleName, bundleVer)));

            _bundleControl.IsLoadData = false;
        }

        /// <summary>
        /// 預載Bundle : 快取在記憶體
        /// </summary>
        /// <param name="bundleName">Bundle路徑, 到檔名, ex : "bundle/ui"</param>
        /// <param name="bundleVer">Bundle版本</param>
        /// <param name="objectKey">Bundle內物件名稱</param>
        public static IEnumerator PreloadAssetBundleAndCacheData(string bundleName, int bundleVer, string[] objectKey, StorageType storageType = StorageType.WeakSave)
        {
            return Load(new BundleDataRequest(bundleName, bundleVer, objectKey), storageType);
        }
        #endregion

        #region 讀取資料
        /// <summary>
        /// 讀取資料: 1.Resource.Load, 2.Storage 3.WWW
        /// </summary>
        /// <param name="request">getter</param>
        /// <param name="storageType">不用保留,弱保留,強保留</param>
        public static IEnumerator Load(BaseDataRequest request, StorageType storageType = StorageType.WeakSave, bool isAsyncRes = false)
        {
            // 1.檢查Resource連Storage有沒有；
            if (request.IsCheckLocal)
            {
                object data = null;

                // Async Resources loading is used only when the version allows a Resources lookup,
                // matching the ver <= 1 rule in GetFromResources.
                if (isAsyncRes && request.Ver <= 1)
                {
                    ResourceRequest resourceRequest = Resources.LoadAsync(request.ResPath, typeof(object));

                    yield return resourceRequest;

                    if (resourceRequest.asset != null)
                    {
                        data = resourceRequest.asset;
                    }
                }
                else
                {
                    data = GetFromResources(request.ResPath, request.Ver);
                }

                // A Resources hit, or a stored entry of equal or newer version, ends the load here
                // without being added to the storage again.
                if (data == null) data = GetFromDataStorage(request.ResPath, request.Ver);
                if (data != null)
                {
                    request.AddData(request.ResPath, data);
                    yield break;
                }
            }

            // 2.檢查要求類型
            if (request.GetDataType().Equals(typeof(AssetBundle)))
            {
                // The cast assumes that every request whose data type is AssetBundle is a
                // BundleDataRequest.
                yield return CoroutineEx.StartCoroutine(LoadBundleData((BundleDataRequest)request, storageType));
            }
            else
            {
                yield return CoroutineEx.StartCoroutine(LoadWebData(request, storageType));
            }
        }

        /// <summary>
        /// 讀取網路爬文
        /// </summary>
        public static IEnumerator LoadWebData(BaseDataRequest request, StorageType storageType)
        {
            // 1.取得要求資訊
            LoadRequest loadReq = new LoadRequest(LoadType.Download, request.DownloadPath, request.Ver);

            DebugEx.Log("Start", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");

            // 2.檢查loaderManager
            yield return LoaderManager.AddLoadRequest(loadReq);

            // 3.讀取資料
            object obj = request.GetData(loadReq);

            // A null result leaves the request empty and stores nothing, so MainData stays null
            // and the caller has to treat that as a failed load.
            if (obj == null)
            {
                DebugEx.LogWarning(new object[]
                {
                    "Finish(Warning)", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]"
                });
                yield break;
            }

            DebugEx.Log("Finish", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");

            // 4.加入結果
            request.AddData(request.ResPath, obj);

            // 5.加入或強存
            _datasStorage.Add(request.ResPath, obj, request.Ver, storageType);
        }

        /// <summary>
        /// 讀取Bundle載入類型物件
        /// </summary>
        public static IEnumerator LoadBundleData(BundleDataRequest request, StorageType storageType)
        {
            // 1.等待上一次執行結束
            while (_bundleControl.IsLoadData)
                yield return null;

            // The flag is taken before loading and cleared only at the end, so PreloadAssetBundle
            // and other LoadBundleData calls cannot swap the bundle midway.
            _bundleControl.IsLoadData = true;

            // 2.檢查要求爬文
            yield return CoroutineEx.StartCoroutine(LoadAssetBundle(request));

            // 3.載入物件
            yield return CoroutineEx.StartCoroutine(_bundleControl.LoadAsync(request));

            // 4.加入或強存
            for (int i = 0; i < request.ObjectKeys.Length; i++)
            {
                // Only objects the bundle actually produced are stored. Each goes under its own
                // Bundle2Res path with the request's version, so a later single-key Load can hit
                // the storage.
                object obj = request[request.ResPaths(i)];
                if (obj != null)
                    _datasStorage.Add(request.ResPaths(i), obj, request.Ver, storageType);
            }

            // 5.等待本次執行結束
            _bundleControl.IsLoadData = false;
        }

        /// <summary>
        /// 爬文Bundle
        /// </summary>
        private static IEnumerator LoadAssetBundle(BundleDataRequest request)
        {
            // 檢查Bundle是否已有
            if (_bundleControl.ContainsKey(request.DownloadPath))
            {
                // A bundle already held under the same download path is reused without a download.
                DebugEx.Log("BundleControl Load [", request.DownloadPath, "]");
                yield break;
            }

            // 1.取得要求資訊
            RemoveBundle(); // 每次只保存 1 個 bundle

            // Any held bundle was just unloaded, keeping its loaded objects, so only this one
            // bundle is kept.
            LoadRequest loadReq = new LoadRequest(LoadType.CacheOrDownload, request.DownloadPath, request.Ver);

            DebugEx.Log("Start", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");

            // 2.檢查loaderManager
            yield return LoaderManager.AddLoadRequest(loadReq);

            // A missing download stores a null bundle under this path; ContainsKey then stays
            // false and LoadAsync yields nothing.
            DebugEx.Log("Finish", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");

            // 3.加入結果
            _bundleControl.SetBundle(request.DownloadPath, (AssetBundle)request.GetData(loadReq));
        }
        #endregion

        #region 共用功能
        private enum DataType
        {
            Texture,
            AudioClip,
            Text
        }

        /// <summary>
        /// 從Resources.Load讀取
        /// </summary>
        /// <param name="key">物件key值</param>
        /// <returns>物件</returns>
        public static object GetFromResources(string key, int ver)
        {
            // Versions above 1 never touch Resources. For example, ver 2 returns null here, so
            // Load falls through to the storage or a download.
            object data = null;
            // 只有 ver <= 1 才會抓本機的檔案
            if (ver <= 1)
                data = Resources.Load<UnityEngine.Object>(key);

            return data;
        }

        /// <summary>
        /// 從記憶體暫存讀取
        /// </summary>
        /// <param name="key">物件key值</param>
        /// <returns>物件</returns>
        public static object GetFromDataStorage(string key, int ver)
        {
            // The storage returns data only when its stored version is at least ver.
            return _datasStorage.Load(key, ver);
        }
        
        /// <summary>
        /// 簡易轉換Bundle路徑
        /// </summary>
        /// <param name="bundleName">Bundle路徑, 到檔名, ex : "bundle/ui"</param>
        /// <param name="objectKey">Bundle內物件名稱</param>
        /// <returns>實際資料key,ex : "bundle/ui/window/icon_photo_frame"</returns>
        public static string Bundle2Res(string bundleName, string objectKey)
        {
            // The bundle name and object key each pass through ExRemoveExtension and are joined
            // with a slash. This path keys MainData, the storage and the Resources lookups of
            // bundle objects.
            return bundleName.ExRemoveExtension() + "/" + objectKey.ExRemoveExtension();
        }
        #endregion
    }
}
