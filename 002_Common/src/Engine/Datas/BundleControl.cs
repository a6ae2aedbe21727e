/*
 * Holds at most one loaded asset bundle, together with the name it was stored under. It loads
 * named objects from that bundle either at once or one per coroutine step, adding each to a result
 * buffer or request. DatasManager uses IsLoadData as a flag so that only one bundle operation runs
 * at a time. Clear unloads the bundle and forgets its name.
 */
using System.Collections;
using UnityEngine;

namespace Engine.Datas
{
    public class BundleControl
    {
        string Name = string.Empty;
        AssetBundle Bundle = null;        

        public BundleControl()
        {
            IsLoadData = false;
            Name = string.Empty;
            Bundle = null;
        }

        /// <summary>
        /// 判斷是否正在讀取Data
        /// </summary>
        public bool IsLoadData { get; set; }

        public void SetBundle(string name, AssetBundle bundle)
        {
            Name = name;
            Bundle = bundle;
        }

        public bool ContainsKey(string name)
        {
            // A match needs both the same name and a non-null bundle, so a failed download stored
            // as null is never reported as held.
            if (Name.Equals(name) && Bundle != null)
            {
                return true;
            }
            return false;
        }

        public void Load(DataResultBuf request, string[] objName)
        {
            if (Bundle == null)
            {
                return;
            }

            // Results are keyed by the raw object names, not by Bundle2Res paths.
            for (int i = 0; i < objName.Length; ++i)
            {
                UnityEngine.Object obj = Bundle.Load(objName[i], typeof(UnityEngine.Object));
                request.AddData(objName[i], obj);
            }
        }

        public IEnumerator LoadAsync(DataResultBuf request, string[] objName)
        {
            if (Bundle == null)
            {
                yield break;
            }

            for (int i = 0; i < objName.Length; ++i)
            {
                AssetBundleRequest aReq = null;

                aReq = Bundle.LoadAsync(objName[i], typeof(UnityEngine.Object));

                yield return aReq;

                if (aReq != null)
                {
                    request.AddData(objName[i], aReq.asset);
                }
            }
        }

        public IEnumerator LoadAsync(BundleDataRequest request)
        {
            if (Bundle == null)
            {
                yield break;
            }

            for (int i = 0; i < request.ObjectKeys.Length; ++i)
            {
                AssetBundleRequest aReq = null;

                aReq = Bundle.LoadAsync(request.ObjectKeys[i], typeof(UnityEngine.Object));

                yield return aReq;

                if (aReq != null)
                {
                    // Keys here are Bundle2Res paths, matching what DatasManager.LoadBundleData
                    // and MainData look up.
                    request.AddData(request.ResPaths(i), aReq.asset);
                }
            }
        }

        public void Clear(bool unloadAllLoadedObjects)
        {
            // Clearing the name makes ContainsKey false afterwards; Unload(true) also destroys
            // objects already loaded from the bundle.
            Name = string.Empty;

            if (Bundle != null)
            {
                Bundle.Unload(unloadAllLoadedObjects);
            }
        }
    }
}
