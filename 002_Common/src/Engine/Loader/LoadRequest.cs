/*
 * One load job for LoaderManager: load type, relative file name, version (-1 for none) and the WWW
 * result, which is set when loading ends.
 */
using UnityEngine;

namespace Engine.Loader
{
    public class LoadRequest
    {
        public LoadRequest(LoadType loadype, string fileName, int ver = -1)
        {
            Type = loadype;
            FileName = fileName;
            Ver = ver;
        }

        public LoadType Type { get; private set; }

        public string FileName { get; private set; }

        public int Ver { get; private set; }

        public WWW Data { get; set; }
    }
}
