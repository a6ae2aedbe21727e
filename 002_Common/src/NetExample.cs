#region Header
/**
 * 類別說明
 *
 *
 * @file NetExample.cs
 */
#endregion Header

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Net;
using Engine.Utility;

/// <summary>
/// Demo MonoBehaviour. Start sets up NetManager and listeners, SendRequest1 logs in, and the other
/// Send methods post requests that only go out after login succeeds.
/// </summary>
public class NetExample : MonoBehaviour
{
	public string token;
	public string account = "test0001";

	////////////////////////
	///
	////////////////////////
	#region Unity Msg

	void Start()
	{
		// Must run before any request; Version1 selects NetControlV1.
		NetManager.Initialize( "http://gateway.example/includes/tools/mobile_gateway.php", NetMode.Version1 );

		// Two callbacks are registered on the error event, so each error runs both.
		NetBaseEvent< NetConnectErrorEvent >.AddCallback( OnNetErrorEventTest );
		NetBaseEvent< NetConnectEvent >.AddCallback( OnNetConnectEvent );
		NetBaseEvent< NetConnectErrorEvent >.AddCallback( OnNetConnectErrorEvent );
	}
	#endregion Unity Msg

	private void OnGetPlayerData( Json obj ) {
		DebugEx.Log( "收到 1 事件:" , obj.ToString() );
	}

	private void OnGetBattleData( Json obj ) {
		DebugEx.Log( "收到 2 事件:" , obj.ToString() );
	}

	private void OnGetAwardData( Json obj ) {
		DebugEx.Log( "收到 3 事件:" , obj.ToString() );
	}

	private void OnNetErrorEventTest( NetConnectErrorEvent data ) {
		DebugEx.Log( "多個OnNetErrorEvent測試用1" );
	}

	public void SendRequest1() {
		// SendRequest2, SendRequest3 and SendRequest472 do nothing useful until this login
		// succeeds, because Send returns null while disconnected.
		StartCoroutine( LoginServer( token, account ) );
	}

	public void SendRequest2() {
		StartCoroutine( SendRID57() );
	}

	IEnumerator SendRID57() {
		DebugEx.Log("開始請求rid57");
		RID57Request req = new RID57Request();
		// Resumes after a result or a failure. If Send returned null, it resumes next frame with
		// Result still null.
		yield return NetManager.Send( req );

		// A null Result covers not being connected, a duplicate pending rid and a transport
		// failure. A nonzero Status still comes with a Result.
		if( req.Result == null ) {
			DebugEx.LogError( "rid57 is NULL" );
			yield break;
		}

		DebugEx.Log( "收到rid57回傳資料: status:", req.Status , "data:", req.Result.ToString()  );
	}


	public void SendRequest3() {
		StartCoroutine( SendRID72() );
	}


	IEnumerator SendRID72() {
		DebugEx.Log("開始請求rid72");
		// Serialized as data {"season":1,"type":1} under rid 72 through JsonName.
		RID72Request req = new RID72Request( 1, 1 );
		yield return NetManager.Send( req );
		


		if( req.Result == null ) {
			DebugEx.LogError( "rid72 is NULL" );
			yield break;
		}

		DebugEx.Log( "收到rid72回傳資料: status:", req.Status , "data:", req.Result.ToString()  );
	}

	public void Disconnect() {
		DebugEx.Log("開始請求Disconnect");
		// Sets the control to not connected and raises DISCONNECT; a new login is needed before
		// sending again.
		NetManager.Logout();
	}

	private void OnNetConnectEvent( NetConnectEvent data ) {
		// Json.Parse serializes the event by its JsonName keys, Type and Param.
		DebugEx.Log( "Net Evnet: ", Json.Parse( data ) );
	}

	private void OnNetConnectErrorEvent( NetConnectErrorEvent data ) {
		DebugEx.LogError( "Net Error Evnet: ", Json.Parse( data ) );
	}

	public IEnumerator LoginServer( string token, string account )
	{
		DebugEx.Log( "SendRID0 : 登入遊戲" );
		// Sent as rid 0 with data {"token", "account"}.
		RID0Request login = new RID0Request( token, account );
		// SendLoginRrequest is used here so the login goes out while disconnected.
		yield return NetManager.SendLoginRrequest( login, new NetMaskData( NetMaskType.TYPE_2 ) );

		if( login.Result == null ) {
			DebugEx.LogError( "SendRID0 is NULL" );
			yield break;
		}

		// The session is stored only when status is 0 and ssid is non-empty.
		// Otherwise the connection stays not connected.
		if( login.Status == 0 ) {
			// ssid and session are read from the login's data node; newbie is only logged.
			string ssid = login.Result["ssid"].StringValue;
			if( ssid.ExIsNullOrEmpty() ) {
				yield break;
			}

			int newbie = login.Result["newbie"].IntValue;
			DebugEx.Log( "SendRID0 newbie:", newbie );
			string session = login.Result["session"].StringValue;
			// After this, IsConnectToServer is true and Send starts posting batches.
			NetManager.OnLoginSuccess( ssid, session );
		}
	}

	public class RID0Request : BaseRequest {

		public RID0Request( string token, string account ) {
			Token = token;
			Account = account;
		}

		public override int Rid {
			get{ return 0; }
		}

		[JsonName("token")]
		public string Token{ get; set; }

		[JsonName("account")]
		public string Account{ get; set; }

        public override Json GetDebugData()
       	{ 
            Json data = new Json();
	        // Made-up response with a random status and data that echoes the rid.
	        data[ "status" ] = RandomEx.GetInt(0, 10);
	        data[ "data" ] = new Dictionary<string, object>() { { "rid", Rid }, };
	        return data;
        }
	}

	public class RID57Request : BaseRequest {

		public override int Rid {
			get{ return 57; }
		}

        public override Json GetDebugData()
       	{ 
            Json data = new Json();
	        data[ "status" ] = RandomEx.GetInt(0, 10);
	        data[ "data" ] = new Dictionary<string, object>() { { "rid", Rid }, };
	        return data;
        }
	}

	public class RID72Request : BaseRequest {

		public RID72Request( int season, int type ) {
			Season = season;
			Type = type;
		}

		public override int Rid {
			get{ return 72; }
		}

		[JsonName("season")]
		public int Season{ get; set; }

		[JsonName("type")]
		public int Type{ get; set; }

		public override Json GetDebugData()
       	{ 
            Json data = new Json();
	        data[ "status" ] = RandomEx.GetInt(0, 10);
	        // Made-up data fixed to season 1 and type 1, regardless of the request's values.
	        data[ "data" ] = new Dictionary<string, object>() { { "season", 1 }, { "type", 1 } };
	        return data;
        }
	}

	/// <summary>
	/// 開始冒險
	/// </summary>
	public void SendRequest472( int id ) {
		// The id is sent under the key "id" with rid 472.
		StartCoroutine( SendRID472( id ) );
	}

	IEnumerator SendRID472( int id ) {
		DebugEx.Log("開始請求rid472");
		RID472Request req = new RID472Request( id );
		yield return NetManager.Send( req );
		

		if( req.Result == null ) {
			DebugEx.LogError( "rid472 is NULL" );
			yield break;
		}

		DebugEx.Log( "收到rid472回傳資料: status:", req.Status , "data:", req.Result.ToString()  );
	}

	public class RID472Request : BaseRequest {

		/*
		 * 開始冒險的請求
		 */
		public RID472Request( int id ) {
			Id = id;
		}

		public override int Rid {
			get{ return 472; }
		}

		[JsonName("id")]
		public int Id { get; set; }

		public override Json GetDebugData()
       	{ 
            Json data = new Json();
	        data[ "status" ] = RandomEx.GetInt(0, 10);
	        // Made-up data copies RID72's fixed season and type rather than the id.
	        data[ "data" ] = new Dictionary<string, object>() { { "season", 1 }, { "type", 1 } };
	        return data;
        }
	}
}
