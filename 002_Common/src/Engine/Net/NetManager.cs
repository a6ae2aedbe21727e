#region Header
/**
 * 網路管理器
 *
 *
 * @file NetManager.cs
 */
#endregion Header

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Loader;
using Engine.Net;

namespace Engine.Net {

	/// <summary>
	/// Static facade over one NetBaseControl and one pending batch. Initialize must run first,
	/// login goes out through SendLoginRrequest, and Send is usable only after OnLoginSuccess.
	/// </summary>
	public static class NetManager {

		/// <summary>
		/// 目前的連線模式
		/// </summary>
		public static NetMode CurrentNetMode { get; private set; }

		/// <summary>
		/// 呼叫的佇列陣列
		/// </summary>
		private static RequestBuf _requestQueue;

		/// <summary>
		/// 封包發送管理員
		/// </summary>
		private static NetBaseControl _netControl;


		//////////////////////////
		/// 
		/// 管理介面
		/// 
		//////////////////////////
		/// <summary>
		/// 初始化網路管理器
		/// </summary>
		/// <param name="path">封包要送去的網址</param>
		public static void Initialize( string path, NetMode netMode ) {

			CurrentNetMode = netMode;

			switch( CurrentNetMode ) {
				// Only Debug and Version1 are mapped. Any other NetMode leaves _netControl as it
				// was, null on a first call, and then every send returns null.
				case NetMode.Debug:		_netControl = new NetDebugControl( path );	break;
				case NetMode.Version1:	_netControl = new NetControlV1( path );	break;
			}
		}

		/// <summary>
		/// 發送登入請求
		/// </summary>
		public static Coroutine SendLoginRrequest( INetRequest request, NetMaskData maskData ) {

			if( _netControl == null )
				return null;

			// Login is sent only while disconnected. Once the control is ready or busy, this
			// returns null.
			if( IsConnectToServer() )
				return null;

			// Login uses its own buffer and is posted at once, bypassing the frame batching that
			// Send uses.
			RequestBuf buffer = new RequestBuf();

			WaitForRequest req = new WaitForRequest( request );
			buffer.Add( req.Rid, req, maskData );

			//送封包
            CoroutineEx.StartCoroutine( _netControl.SendLoginRequests( buffer ) );

			//回傳一個等待
			return CoroutineEx.StartCoroutine( req );
		}

		/// <summary>
		/// 發送請求
		/// </summary>
		public static Coroutine Send( INetRequest request ) {
			// The default mask is TYPE_2.
			return Send( request, new NetMaskData( NetMaskType.TYPE_2 ) );
		}

		public static Coroutine Send( INetRequest request, NetMaskData maskData ) {

			// Returns null before OnLoginSuccess. A coroutine yielding null just waits one frame,
			// so the caller then finds Result null.
			if( !IsConnectToServer() )
				return null;

			// The first Send creates the buffer and starts DelaySend. Later Sends, until DelaySend
			// takes the buffer, join the same batch and go out in one post.
			if( _requestQueue == null ) {
				_requestQueue = new RequestBuf();
				CoroutineEx.StartCoroutine( DelaySend() );
			}

			// Only one request per rid is allowed per batch; a second Send with a pending rid
			// returns null.
			if( _requestQueue.ContainsKey( request.GetRequestId() ) )
				return null;

			WaitForRequest req = new WaitForRequest( request );
			_requestQueue.Add( req.Rid, req, maskData );

			return CoroutineEx.StartCoroutine( req );
		}

		public static void OnLoginSuccess( string ssid, string session  ) {
			// Makes the control ready, which turns IsConnectToServer true and enables Send.
			_netControl.OnLoginSuccess( ssid, session  );
		}

        public static void Logout()
        {
            _netControl.Close();
        }

		public static bool IsConnectToServer() {
			if( _netControl == null )
				return false;

			// Any status other than not connected counts as connected, including busy.
			return _netControl.IsConnect();
		}

		//////////////////////////
		/// 
		/// 需要用到的方法
		/// 
		//////////////////////////
		private static IEnumerator DelaySend() {

			// Waits at least until the end of the frame, then keeps waiting while a previous batch
			// is still busy.
			do {
				yield return new WaitForEndOfFrame();
			} while( !_netControl.IsReadyToSend() );

			// Detaching the buffer before sending lets new Send calls start a fresh batch and its
			// own DelaySend.
			RequestBuf req = _requestQueue;
			_requestQueue = null; //準備解放 RequestBuf

            yield return CoroutineEx.StartCoroutine( _netControl.SendGameRequests( req ) );

            DebugEx.Log("底層收到回傳資料, 準備結束協程返回, 並發送事件");
		}
	}
}
