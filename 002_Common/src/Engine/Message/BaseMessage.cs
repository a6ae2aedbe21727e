/*
 * Base for message components. Initial stores the MessageData, runs AwakeMessage and starts
 * ShowMessage, and Clear undoes this with EndMessage and HideMessage. By default HideMessage
 * destroys the GameObject. OnEnter and OnCancel both call MessageManager.ClearMessage.
 */
using System.Collections;
using UnityEngine;

namespace Engine.Message
{
    public abstract class BaseMessage : MonoBehaviour
    {
        public MessageData Data { get; private set; }

        protected BaseMessage() { }

        public void Initial(MessageData data)
        {
            Data = data;
            AwakeMessage();
            CoroutineEx.StartCoroutine(ShowMessage());
        }

        /// <summary>
        /// Data is cleared before EndMessage runs, so EndMessage and HideMessage overrides see a
        /// null Data.
        /// </summary>
        public void Clear()
        {
            Data = null;
            EndMessage();
            CoroutineEx.StartCoroutine(HideMessage());
        }

        protected virtual void AwakeMessage()
        {
        }

        protected virtual IEnumerator ShowMessage()
        {
            yield break;
        }

        protected virtual void EndMessage()
        {
        }

        protected virtual IEnumerator HideMessage()
        {
            Destroy(gameObject);
            yield break;
        }

        public virtual void OnEnter()
        {
            MessageManager.ClearMessage();
        }

        public virtual void OnCancel()
        {
            MessageManager.ClearMessage();
        }
    }
}
