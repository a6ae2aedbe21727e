#region Header
/**
 * 訊息管理員
 *
 * 負責訊息的顯示, 或其他類似的訊息管理
 * (這個系統依賴Resources.Load)
 *
 *
 * @file MessageManager.cs
 */
#endregion Header

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Message;

namespace Engine.Message
{
	/// <summary>
	/// 訊息管理員
	/// </summary>
	public class MessageManager
	{
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="parent">管理員掛載的父類</param>
        public static void Initialize( GameObject parent ) {
            // Resets all static state: the queue is replaced and the current message reference is
            // dropped, so anything queued before this call is discarded and no message counts as
            // open afterwards.
            _parent         = parent;
		   	_message        = null;
            _messageQueue   = new Queue<MessageData>();
		}

		////////////////////////////
		// 對象
		////////////////////////////
		/// <summary>
		/// 管理員掛載的父類
		/// </summary>
		private static GameObject _parent;

        /// <summary>
        /// 訊息的佇列
        /// </summary>
        private static Queue<MessageData> _messageQueue = new Queue<MessageData>();

       /// <summary>
        /// 訊息
        /// </summary>
		private static BaseMessage _message;

		// --------------------------
		// 訊息管理員
		// --------------------------
		/// <summary>
		/// 是否有開啟訊息
		/// </summary>
		/// <returns></returns>
		public static bool HasMessage() {
			// A message counts as open while _message holds a component; only ClearMessage and
			// Initialize set it back to null, and ShowMessage uses this to keep at most one
			// message on screen.
			if( _message == null )
				return false;

			return true;
		}

		/// <summary>
		/// 增加訊息
		/// </summary>
		/// <param name="id"></param>
		/// <param name="content"></param>
		public static void AddMessage( MID id, params object[] content ) {
            // Wraps the id and arguments in MessageData and goes through the queued path, so the
            // message appears at once only when nothing else is open.
            AddMessage( new MessageData( id, content ) );
		}

        /// <summary> 
        /// 開啟一個單純的「您有訊息」訊息 
        /// </summary> 
        /// <param name="msg"></param> 
        public static void YesMessage( string msg ) 
        { 
            AddMessage( MID.MessageYes, msg ); 
        } 

        /// <summary> 
        /// 開啟一個單純的「您有訊息 意外後果」訊息 
        /// </summary> 
        /// <param name="msg"></param> 
        public static void YesNoMessage( string msg ) 
        { 
            AddMessage( MID.MessageYesNo, msg ); 
        } 
		
		/// <summary>
        /// 增加自定義類型的訊息
		/// </summary>
		public static void AddMessage( MessageData data ) {
            // The data is queued before ShowMessage runs. If a message is already open,
            // ShowMessage returns and the data waits until ClearMessage is called.
            _messageQueue.Enqueue( data );
            DebugEx.Log("添增一個訊息[ " + data.ID + " ], 總訊息量[ " + _messageQueue.Count + " ]" );
            ShowMessage();
		}

		/// <summary>
		/// 清空訊息
		/// </summary>
		public static void ClearMessage() {
			if(_message != null) {
				_message.Clear();
				_message = null;
			}

            // Once the open message is cleared, the next queued item, if any, is shown. Calling
            // this with nothing open still pulls the next item from the queue.
            ShowMessage();
		}

		/// <summary>
		/// 顯示訊息
		/// </summary>
		private static void ShowMessage() {

            // Nothing is dequeued while a message is open. For example, with one message open and
            // two queued, both stay queued until ClearMessage.
            if ( _messageQueue.Count == 0 ||
                    HasMessage() )
                return;

            MessageData data = _messageQueue.Dequeue();

            DebugEx.Log("顯示一個訊息[ " + data.ID + " ], 剩下訊息量[ " + _messageQueue.Count + " ]");

			// The item has already been dequeued, so it is consumed even if creation fails.
			_message = Create( data.ID );

			// When no prefab or BaseMessage component is found, the item is dropped and the method
			// calls itself to try the next queued item.
			if( _message == null ) {
				ShowMessage();
                return;
            }

            _message.Initial( data );
		}

		/// <summary>
		/// 創建訊息物件
		/// </summary>
		/// <returns></returns>
		private static BaseMessage Create( MID mid ) {

			// The Resources path is built from the enum name, for example MID.MessageYes loads
			// "Message/Prefab/MessageYes".
			GameObject obj = Resources.Load( "Message/Prefab/" + mid.ToString(), typeof(GameObject)) as GameObject;

            if( obj != null ) {
				//建立新的訊息視窗
				GameObject go = GameObjectExtension.ExAddChild( _parent, obj );

				if( go != null ) {

					BaseMessage component = go.GetComponent<BaseMessage>();

					// A missing component is only logged. Null is still returned, and ShowMessage
					// treats that like a failed load.
					if( component == null ) {
						DebugEx.LogError("BaseMessage is not find!!");
					}

					return component;
				}
				return null;
			}
            DebugEx.LogError("Message Prefab is not find!!");
			return null;
		}
	}
}
