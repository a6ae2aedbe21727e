/*
 * Maps each key of type T to a multicast callback that takes an object array, letting listeners
 * subscribe, unsubscribe and be invoked by key. A key stays in the map only while at least one
 * callback is attached, so Count is the number of keys that have listeners.
 */
using System;
using System.Collections.Generic;
using LinqTools;
using System.Linq;

namespace Common.Event
{
    public class BaseEvent<T>
    {
        IDictionary<T, Action<object[]>> _callbackMap;

        public BaseEvent()
        {
            _callbackMap = new Dictionary<T, Action<object[]>>();
        }

        public void AddCallback(T type, Action<object[]> callback)
        {
            if (_callbackMap.ContainsKey(type))
            {
                // Adding the same callback twice attaches it twice, and it then runs twice per
                // dispatch.
                _callbackMap[type] += callback;
            }
            else
            {
                _callbackMap.Add(type, callback);
            }
        }

        public void RemoveCallback(T type, Action<object[]> callback)
        {
            if (_callbackMap.ContainsKey(type))
            {
                _callbackMap[type] -= callback;
                // Removing the last delegate leaves null, so the key is dropped, which keeps
                // dispatch and Count consistent.
                if (_callbackMap[type] == null)
                {
                    _callbackMap.Remove(type);
                }
            }
        }

        public void RemoveAllCallbacks()
        {
            // Keys are copied first because RemoveCallback deletes entries, which would break a
            // live enumeration of the dictionary.
            T[] keys = _callbackMap.Keys.ToArray();
            foreach (var key in keys)
            {
                var delegates = _callbackMap[key].GetInvocationList();
                foreach (var del in delegates)
                {
                    RemoveCallback(key, (Action<object[]>)del);
                }
            }
        }

        public void DispatchCallback(T type, params object[] param)
        {
            if (_callbackMap.ContainsKey(type))
            {
                // The same param array goes to every handler in the order they were attached; if
                // one handler throws, the later ones do not run.
                _callbackMap[type](param);
            }
        }

        public int Count
        {
            get
            {
                return _callbackMap.Count;
            }
        }
    }
}
