/*
 * Content of one message, identified by a MID, with optional parameters and one callback chain per
 * MessageEventType.
 */
using System;
using System.Collections.Generic;

namespace Engine.Message
{
    public class MessageData
    {
        public MID ID { get; private set; }

        public object[] Content { get; private set; }

        protected IDictionary<MessageEventType, Action<object[]>> _callbackMap;

        public MessageData(MID id, params object[] content)
        {
            ID = id;
            Content = content;
            _callbackMap = new Dictionary<MessageEventType, Action<object[]>>();
        }

        /// <summary>
        /// A second callback for the same type is chained after the first with Delegate.Combine, so
        /// both run in the order they were added.
        /// </summary>
        public void AddCallback(MessageEventType type, Action<object[]> callback)
        {
            if (_callbackMap.ContainsKey(type))
            {
                _callbackMap[type] = (Action<object[]>)Delegate.Combine(_callbackMap[type], callback);
            }
            else
            {
                _callbackMap.Add(type, callback);
            }
        }

        /// <summary>
        /// A type with no callbacks is ignored. param defaults to null and is passed on as it is.
        /// </summary>
        public void RunCallback(MessageEventType type, object[] param = null)
        {
            if (_callbackMap.ContainsKey(type))
            {
                _callbackMap[type](param);
            }
        }
    }
}
