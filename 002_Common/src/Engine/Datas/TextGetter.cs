/*
 * Downloads a text resource. The constructor builds a Download LoadRequest for the key. Once the
 * loader has filled it, GetData returns the request's text, or logs an error and returns null when
 * no data arrived. ResKey is the request's file name passed through ExRemoveExtension.
 */
using System;

namespace Engine.Datas
{
    /// <summary>
    /// 文字讀取
    /// </summary>
    public class TextGetter : BaseGetter
    {
        public override string ResKey
        {
            get
            {
                return Key.ExRemoveExtension();
            }
        }

        public TextGetter(string key, int ver) : base(key, ver) { }

        /// <summary>
        /// 建置攔截URL,確認副檔名
        /// </summary>
        protected override void CreateRequest(string key, int ver)
        {
            Request = new Loader.LoadRequest(Loader.LoadType.Download, key, ver);
        }

        public override object GetData()
        {
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the TextGetter data is null.");
                return null;
            }

            return Request.Data.text;
        }

        public override Type GetDataType()
        {
            return typeof(string);
        }
    }
}
