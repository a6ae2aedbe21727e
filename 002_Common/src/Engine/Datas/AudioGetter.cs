/*
 * Downloads an audio file. The constructor builds a Download LoadRequest for the key. Once a
 * loader has filled that request, GetData returns its audio clip, or logs an error and returns
 * null when no data arrived. ResKey is the request's file name passed through ExRemoveExtension.
 */
using UnityEngine;
using System;

namespace Engine.Datas
{
    /// <summary>
    /// 聲音讀取
    /// </summary>
    public class AudioGetter : BaseGetter
    {
        public override string ResKey
        {
            get
            {
                return Key.ExRemoveExtension();
            }
        }

        public AudioGetter(string key, int ver) : base(key, ver) { }

        protected override void CreateRequest(string key, int ver)
        {
            Request = new Loader.LoadRequest(Loader.LoadType.Download, key, ver);
        }

        public override object GetData()
        {
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the AudioGetter data is null.");
                return null;
            }

            return Request.Data.audioClip;
        }

        public override Type GetDataType()
        {
            return typeof(AudioClip);
        }
    }
}
