/*
 * Requests a texture. Its data type is not AssetBundle, so DatasManager.Load downloads it through
 * LoadWebData. GetData returns the loaded texture, or logs an error and returns null when nothing
 * arrived.
 */
using System;
using Engine.Datas;
using Engine.Loader;

public class TextureDataRequest : BaseDataRequest
{
    public TextureDataRequest(string key, int ver)
        : base(key, ver)
    {
    }

    public override object GetData(LoadRequest request)
    {
        if (request.Data == null)
        {
            DebugEx.LogError("[Error] the BundleGetter data is null.");
            return null;
        }

        return request.Data.texture;
    }

    public override Type GetDataType()
    {
        return typeof(UnityEngine.Texture);
    }
}
