/*
 * Describes a load of named assets from one asset bundle. DatasManager.Load checks local copies
 * only when exactly one object key is given. Otherwise it fetches the bundle from the path
 * LoaderManager.ChangeToBundlePath maps the key to, and each loaded asset is read back under its
 * Bundle2Res path.
 */
using System;
using Engine.Datas;
using Engine.Loader;
using UnityEngine;

public class BundleDataRequest : BaseDataRequest
{
    public BundleDataRequest(string key, int ver, params string[] objectKeys)
        : base(key,ver)
    {
        ObjectKeys = objectKeys;
    }

    public string[] ObjectKeys { get; private set; }

    public override string ResPath
    {
        get
        {
            // With several keys there is no single result path, so the local lookup is skipped and
            // each asset must be read through ResPaths(i).
            return IsCheckLocal ? ResPaths(0) : string.Empty;
        }
    }

    public override bool IsCheckLocal
    {
        get
        {
            return ObjectKeys != null && ObjectKeys.Length == 1;
        }
    }

    public string ResPaths(int i)
    {
        if (ObjectKeys == null)
        {
            return string.Empty;
        }
        return DatasManager.Bundle2Res(_key,ObjectKeys[i]);
    }
    
    public override string DownloadPath
    {
        get
        {
            string downLoadPath = _key;

            return LoaderManager.ChangeToBundlePath(downLoadPath);
        }
    }

    public override object GetData(LoadRequest request)
    {
        if (request.Data == null)
        {
            DebugEx.LogError("[Error] the BundleGetter data is null.");
            return null;
        }

        return request.Data.assetBundle;
    }

    public override Type GetDataType()
    {
        return typeof(AssetBundle);
    }
}
