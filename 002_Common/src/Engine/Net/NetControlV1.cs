#region Header
/**
 * 連線管理
 *
 *
 * @file NetControl.cs
 */
#endregion Header

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Loader;
using Engine.Net;
using Engine.Net.Generic;
using Engine.Utility;

namespace Engine.Net
	{
	/// <summary>
	/// 遊戲連線的基本管理器
	/// </summary>
	public class NetControlV1 : NetBaseControl
	{
		/// <summary>
		/// Stores the path as NetPath. The base constructor starts in the not-connected state with
		/// sequence 1.
		/// </summary>
		public NetControlV1( string path ) : base( path ) {
		}

		////////////////////////
		/// 通網方法 *CallSide
		////////////////////////	
		public override IEnumerator SendLoginRequests( RequestBuf buffer ) {

			// All buffered requests are merged into one envelope {"cmds": [...], "ssid", "seq"},
			// posted as the form field "cmd".
			Json cmd = PushRequest( buffer.queue );

			WWWForm form = new WWWForm();
			form.AddField( "cmd", Json.Stringify( cmd, true ) );
            DebugEx.Log("底層開始發送Login請求資料");

			// The login post carries no _header because no session cookie exists yet.
			// buffer.MaskData is passed as Param[0] so the start, complete and fail callbacks can
			// show and hide the matching mask.
			WWWPostRequest wwwReq = new WWWPostRequest( NetPath, form, new object[]{ buffer.MaskData } );
			wwwReq.StartCallback += StartLoginRequest;
			wwwReq.CompleteCallback += CompleteRequest;
			wwwReq.FailCallback += TimeoutRequest;
			yield return wwwReq.Start();

			// Null Data means the post produced no response. ReceiveData with null releases every
			// waiting request without a result. Login leaves _netConnectStatus alone; only
			// OnLoginSuccess makes the control ready.
			if( wwwReq.Data == null ) {
				ReceiveData( buffer.queue, null );
			} else {

				DebugEx.Log("Login Result received");
				OnResult( buffer.queue, wwwReq.Data );
			}
		}

		public override IEnumerator SendGameRequests( RequestBuf buffer ) {

			Json cmd = PushRequest( buffer.queue );

			WWWForm form = new WWWForm();
			form.AddField( "cmd", Json.Stringify( cmd, true ) );

            DebugEx.Log("底層開始發送請求資料:", Json.Stringify(cmd, true));

			// While busy, IsReadyToSend is false, so DelaySend holds the next batch until this one
			// finishes. Status returns to ready after the response is handled, whatever its
			// outcome.
			_netConnectStatus = NetStatus.NC_STATUS_BUSY;		
			// Game posts send the raw form bytes together with the session cookie header set by
			// OnLoginSuccess.
			WWWPostRequest wwwReq = new WWWPostRequest( NetPath, form.data, _header, new object[]{ buffer.MaskData } );
			wwwReq.StartCallback += StartGameRequest;
			wwwReq.CompleteCallback += CompleteRequest;
			wwwReq.FailCallback += TimeoutRequest;
			yield return wwwReq.Start();

			if( wwwReq.Data == null ) { 
				ReceiveData( buffer.queue, null );
			} else {
                DebugEx.Log("Game Result : ", wwwReq.Data.text);
				OnResult( buffer.queue, wwwReq.Data );
			}

			_netConnectStatus = NetStatus.NC_STATUS_READY;		
		}

		private void OnResult( IDictionary< int, WaitForRequest > queue, WWW www ) {

			// GetResultData returns the "cmds" array, or null after dispatching an error event.
			Json results = GetResultData( www.text );
			//為null代表回傳失敗
			if( results == null ) {
				ReceiveData( queue, null );
			} else {
				ReceiveData( queue, results );
			}
		}

		private void ReceiveData( IDictionary< int, WaitForRequest > requestQueue, Json results ) {

			// Null results, or fewer results than requests, skip matching and fall through to the
			// release loop at the end, so every waiting request gets null.
			if( results == null ) {
				DebugEx.LogWarning( "ReceiveData : results is null" );
			}
			else if( results.Count < requestQueue.Count ) {
				DebugEx.LogWarning( "ReceiveData : Net Results 數量竟然比 Net Request 少!?" );
			} else {
				//依序轉換封包數據到對應的請求類別
				for( int i = 0; i < results.Count; ++i ) {

					// Results are matched to requests by rid, not by position. Entries whose rid
					// is not waiting are skipped.
					int rid = results[i]["rid"].IntValue;

					if( requestQueue.ContainsKey( rid ) ) { //接收到的封包數據資料是有核可的

						int rs = results[i]["status"].IntValue;
						// Command status 0 raises RECVREQUEST_ONE; any other value raises
						// ERROR_TYPE_CMD_STATUS with {rid, status}. In both cases the entry is
						// still handed to the request, so callers see the nonzero Status.
						if( rs == 0 ) {
							NetBaseEvent< NetConnectEvent >.DispatchEvent( new NetConnectEvent( NetConnectType.EVENT_TYPE_RECVREQUEST_ONE, new object[]{ rid } ) );
						}
						else {
							NetBaseEvent< NetConnectErrorEvent >.DispatchEvent( new NetConnectErrorEvent( NetConnectErrorType.ERROR_TYPE_CMD_STATUS, new object[]{ rid, rs } ) );
						}

						// An optional "sys" node goes to NetBaseEvent<Json> listeners, the same
						// static list NetSystemEvent uses, before the request is released.
						if ( results[i].ContainsKey( "sys" ) ) {
							NetBaseEvent<Json>.DispatchEvent( results[ i ][ "sys" ] );
						}

						// Setting the result ends the caller's wait. Removing the rid means a
						// later entry with the same rid is skipped.
						requestQueue[rid].SetResultData( results[i] );
						requestQueue.Remove( rid );
					}
				}

				// Requests left over had no matching rid. For example, a queue of {57, 72} with
				// two entries both for rid 57 leaves 72, which then receives null below.
				if( requestQueue.Count > 0 ) {
					DebugEx.LogWarning( "ReceiveData : 仍有 Net Request 沒處理完!" );
                } else {
					return;
				}
			}

			//接收封包失敗
			foreach( KeyValuePair< int, WaitForRequest > entry in requestQueue ) {
				// Null leaves Result unset but stops the WaitForRequest, so each yielding
				// coroutine resumes and must check Result.
				entry.Value.SetResultData( null );
			}
		}


		//////////////////////////
		/// 
		/// 電文處理
		/// 
		//////////////////////////
		public class ProtocolSend {

			/// <summary>
			/// JsonName maps these properties to the envelope keys cmds, ssid and seq.
			/// </summary>
			public ProtocolSend( Json request, string session, int sequence ) {
				Request = request;
				Session = session;
				Sequence = sequence;
			}

			[JsonName("cmds")]
			public Json Request { get; set; }

			[JsonName("ssid")]
			public string Session { get; set; }

			[JsonName("seq")]
			public int Sequence { get; set; }
		}

		//////////////////////////
		/// 
		/// 需要用到的方法
		/// 
		//////////////////////////
		private Json PushRequest( IDictionary< int, WaitForRequest > queue ) {

			Json cmds = new Json();
			cmds.IsArray = true;

			int index = 0;
			foreach( KeyValuePair< int, WaitForRequest > item in queue ) {
				// Commands are indexed in dictionary enumeration order; responses are matched back
				// by rid.
				cmds[index] = item.Value.Request.GetRequestPacketProtocol();
				index++;
			}

			try {
				// seq is the counter's current value. The start callback increments it after this,
				// so the first post carries 1 and the next one 2.
				return Json.Parse( new ProtocolSend( cmds, _ssid, _sequence ) );
			} catch( Exception e ) {
				NetBaseEvent< NetConnectErrorEvent >.DispatchEvent( new NetConnectErrorEvent( NetConnectErrorType.ERROR_TYPE_STRINGIFY, new object[]{ e.ToString() } ));
				return null;
			}

		}

		private Json GetResultData( string text ) {

			Json result = null;

			try {
				// A parse exception becomes ERROR_TYPE_RESULT_JSON_DECODE and a null result.
				result = Json.Parse( text );
			} catch( Exception e ) {
				NetBaseEvent< NetConnectErrorEvent >.DispatchEvent( new NetConnectErrorEvent( NetConnectErrorType.ERROR_TYPE_RESULT_JSON_DECODE, new object[]{ e.ToString() } ));
				return null;
			}

            DebugEx.Log("GetResultData Seq : ", result["seq"]);
			// A missing top-level status raises ERROR_TYPE_NO_STATUS, and a nonzero one raises
			// ERROR_TYPE_REQUEST_STATUS with the code. Only status 0 yields the "cmds" array.
			if( result[ "status"] == null ) {
				NetBaseEvent< NetConnectErrorEvent >.DispatchEvent( new NetConnectErrorEvent( NetConnectErrorType.ERROR_TYPE_NO_STATUS ) );
				return null;
			}

			//parse packet status
			int packetStatus = result[ "status"].IntValue;
			if( packetStatus != 0 ) {
				NetBaseEvent< NetConnectErrorEvent >.DispatchEvent( new NetConnectErrorEvent( NetConnectErrorType.ERROR_TYPE_REQUEST_STATUS, new object[]{ packetStatus } ) );
				return null;
			}

			return result[ "cmds" ];
		}
	}
}
