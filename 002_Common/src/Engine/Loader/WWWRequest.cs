/*
 * Wraps a Unity WWW load in a coroutine with retries and callbacks. StartRequest fires
 * StartCallback once and then loops: StartWWW creates the WWW, LoadingCallback fires every 0.1
 * seconds until it is done, and after an error the load waits half a second and tries again.
 * Subclasses change only how the WWW is created: from cache with a version, or as a POST with
 * bytes, headers or a form.
 */
using System.Collections;
using UnityEngine;

namespace Engine.Loader
{
    public class WWWRequest
    {
        /// <summary>
        /// Each callback is optional and receives this request, so handlers read Path, Data and
        /// Param from it.
        /// </summary>
        public System.Action<WWWRequest> StartCallback;
        public System.Action<WWWRequest> CompleteCallback;
        public System.Action<WWWRequest> FailCallback;
        public System.Action<WWWRequest> LoadingCallback;

        public WWWRequest(string path, object[] param = null)
        {
            Path = path;
            Param = param;
        }

        public string Path { get; private set; }

        public WWW Data { get; set; }

        public object[] Param { get; set; }

        protected virtual void StartWWW()
        {
            Data = new WWW(Path);
        }

        public Coroutine Start()
        {
            return CoroutineEx.StartCoroutine(StartRequest());
        }

        /// <summary>
        /// If the first two tries fail and the third succeeds, the callbacks are one Start, the
        /// progress calls and one Complete. Three errors in a row give one Fail, set Data to null
        /// and end the coroutine. Only one of Complete and Fail fires, at most once.
        /// </summary>
        private IEnumerator StartRequest()
        {
            int tryAgainCount = 0;

            if (StartCallback != null)
            {
                StartCallback(this);
            }

            while (true)
            {
                StartWWW();
                DebugEx.Log("WWWRequest : " + Path);
                while (!Data.isDone)
                {
                    if (LoadingCallback != null)
                    {
                        LoadingCallback(this);
                    }
                    yield return new WaitForSeconds(0.1f);
                }
                // Each try replaces Data with a new WWW, so Data holds the latest attempt until a
                // final failure clears it.
                if (!Data.error.ExIsNullOrEmpty())
                {
                    DebugEx.LogError("WWWRequest error : " + Data.error);
                    yield return new WaitForSeconds(0.5f);
                    ++tryAgainCount;
                    if (tryAgainCount >= 3)
                    {
                        if (FailCallback != null)
                        {
                            FailCallback(this);
                        }
                        Data = null;
                        break;
                    }
                }
                else
                {
                    if (CompleteCallback != null)
                    {
                        CompleteCallback(this);
                    }
                    break;
                }
            }
        }
    }

    public class WWWLoadFromCacheOrDownloadRequest : WWWRequest
    {
        public WWWLoadFromCacheOrDownloadRequest(string path, int ver, object[] param = null)
            : base(path, param)
        {
            Ver = ver;
        }

        public int Ver { get; private set; }

        protected override void StartWWW()
        {
            Data = WWW.LoadFromCacheOrDownload(Path, Ver);
        }
    }

    public class WWWPostRequest : WWWRequest
    {
        public WWWPostRequest(string path, byte[] postData, System.Collections.Generic.Dictionary<string, string> header = null, object[] param = null)
            : base(path, param)
        {

            ByteData = postData;
            Header = header;
            WWWFormData = null;
        }

        public WWWPostRequest(string path, WWWForm postData, object[] param = null)
            : base(path, param)
        {
            WWWFormData = postData;
            ByteData = null;
            Header = null;
        }

        public byte[] ByteData { get; private set; }

        public WWWForm WWWFormData { get; private set; }

        public System.Collections.Generic.Dictionary<string, string> Header { get; private set; }

        /// <summary>
        /// A form is used first if one was given. Otherwise the raw bytes are posted, with headers
        /// only when a header dictionary was given.
        /// </summary>
        protected override void StartWWW()
        {
            if (WWWFormData != null)
            {
                Data = new WWW(Path, WWWFormData);
            }
            else if (Header == null)
            {
                Data = new WWW(Path, ByteData);
            }
            else
            {
                Data = new WWW(Path, ByteData, Header);
            }
        }
    }
}
