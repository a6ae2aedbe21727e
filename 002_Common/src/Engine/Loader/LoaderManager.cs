/*
 * Runs file loads as coroutines on top of WWWRequest and turns its start, progress, fail and
 * complete callbacks into LoadEvent broadcasts. IsLocation decides whether a request's file name
 * is joined to a _Web_ folder under the application's data path or to the path given to
 * Initialize. When the coroutine ends, the request's Data holds the finished WWW, or null after
 * repeated failures.
 */
using System.Collections;
using System;
using UnityEngine;

namespace Engine.Loader
{
    public static class LoaderManager
    {
        private static bool _isLocation = false;
        /// <summary>
        /// 讀取Location or Server
        /// </summary>
        public static bool IsLocation { get { return _isLocation; } set { _isLocation = value; } }

        private static string _downLoadPath = string.Empty;
        public static string DownLoadPath { get { return _downLoadPath; } }

        /// <summary>
        /// Builds the Android bundle name by replacing the extension. If ExRemoveExtension turns
        /// ui/icon.png into ui/icon, the result is ui/icon_Android.asset.
        /// </summary>
        public static string ChangeToBundlePath(string path)
        {
            path = path.ExRemoveExtension() + "_Android.asset";
            return path;
        }

        public static void Initialize(string path)
        {
            _downLoadPath = path;
        }

        /// <summary>
        /// Only Download and CacheOrDownload are handled. Any other type logs an error and returns
        /// null, so no coroutine runs and request.Data stays unset.
        /// </summary>
        public static Coroutine AddLoadRequest(LoadRequest request)
        {
            switch (request.Type)
            {
                case LoadType.Download:
                    return CoroutineEx.StartCoroutine(LoadDownload(request));
                case LoadType.CacheOrDownload:
                    return CoroutineEx.StartCoroutine(LoadFromCacheOrDownload(request));
                default:
                    DebugEx.LogError("[Error] No Def Request Type [" + request.Type + "]");
                    break;
            }
            return null;
        }

        private static IEnumerator LoadDownload(LoadRequest request)
        {
            string path = IsLocation ? "file:///" + Application.dataPath + "/_Web_/" + request.FileName : _downLoadPath + request.FileName;
            // 是否加入版號
            if (request.Ver == -1)
            {
                // DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole
                // seconds, and the URL changes every second. An explicit version such as 3 gives a
                // fixed ?v=3 instead.
                path += "?v=" + DateTime.Now.Ticks/10000000;
            }
            else
            {
                path += "?v=" + request.Ver;
            }

            WWWRequest wwwReq = new WWWRequest(path);
            wwwReq.StartCallback += StartLoad;
            wwwReq.CompleteCallback += CompleteLoad;
            wwwReq.FailCallback += FailLoad;
            wwwReq.LoadingCallback += Loading;

            yield return wwwReq.Start();
            request.Data = wwwReq.Data;
        }

        private static IEnumerator LoadFromCacheOrDownload(LoadRequest request)
        {
            string path = IsLocation ? "file:///" + Application.dataPath + "/_Web_/" + request.FileName : _downLoadPath + request.FileName;

            // No query string is added here. The version is passed to Unity's cache instead.
            WWWLoadFromCacheOrDownloadRequest wwwReq = new WWWLoadFromCacheOrDownloadRequest(path, request.Ver);
            wwwReq.StartCallback += StartLoad;
            wwwReq.CompleteCallback += CompleteLoad;
            wwwReq.FailCallback += FailLoad;
            wwwReq.LoadingCallback += Loading;

            yield return wwwReq.Start();
            request.Data = wwwReq.Data;
        }

        #region Callback
        private static void StartLoad(WWWRequest request)
        {
            LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_START, request.Path));
        }

        private static void CompleteLoad(WWWRequest request)
        {
            LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_COMPLETE, request.Path));
        }

        private static void FailLoad(WWWRequest request)
        {
            LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_FAIL, request.Path));
        }

        private static void Loading(WWWRequest request)
        {
            // Progress is read from the WWW object, which StartWWW has already created when this
            // callback runs.
            LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_PROGRESS, request.Path, new object[] { request.Data.progress }));
        } 
        #endregion
    }
}
