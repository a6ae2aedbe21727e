/*
 * Loader notice carrying a type string from LoadEventType, the file path and optional parameters.
 * One static multicast delegate receives every dispatched event, so each listener hears about
 * every load.
 */
using System;

namespace Engine.Loader
{
    public class LoadEvent
    {
        private static Action<LoadEvent> _callback;

        public LoadEvent(string evtType, string fileName, object[] param = null)
        {
            EvtType = evtType;
            FileName = fileName;
            Param = param;
        }

        public static void AddCallback(Action<LoadEvent> callback)
        {
            _callback += callback;
        }

        public static void RemoveCallback(Action<LoadEvent> callback)
        {
            _callback -= callback;
        }

        /// <summary>
        /// Dispatching with no listeners does nothing.
        /// </summary>
        public static void DispatchEvent(LoadEvent data)
        {
            if (_callback != null)
            {
                _callback(data);
            }
        }

        [JsonName("Type")]
        public string EvtType { get; set; }

        [JsonName("File_Name")]
        public string FileName { get; set; }

        [JsonName("Param")]
        public object[] Param { get; set; }
    }
}
