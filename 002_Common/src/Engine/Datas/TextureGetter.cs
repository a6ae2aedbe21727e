/*
 * Downloads an image. The constructor builds a Download LoadRequest for the key. Once the loader
 * has filled it, GetData returns the request's texture, or logs an error and returns null when no
 * data arrived. ResKey is the file name passed through ExRemoveExtension.
 */
using UnityEngine;
using System;

namespace Engine.Datas
{
    /// <summary>
    /// 材質讀取
    /// </summary>
    public class TextureGetter : BaseGetter
    {
        public override string ResKey
        {
            get
            {
                return Key.ExRemoveExtension();
            }
        }

        public TextureGetter(string key, int ver) : base(key, ver) { }

        protected override void CreateRequest(string key, int ver)
        {
            Request = new Loader.LoadRequest(Loader.LoadType.Download, key, ver);
        }

        public override object GetData()
        {
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the TextureGetter data is null.");
                return null;
            }

            return Request.Data.texture;
        }

        public override Type GetDataType()
        {
            return typeof(Texture);
        }
    }
}
