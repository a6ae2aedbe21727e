#region Header
/**
 * 連線基類
 *
 *
 * @file NetBaseControl.cs
 */
#endregion Header

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Loader;
using Engine.Net;
using Engine.Net.Generic;

/// <summary>
/// Keeps the connection state, session cookie, ssid and sequence counter. Subclasses perform the
/// posts and hook the start, complete and timeout callbacks below.
/// </summary>
public abstract class NetBaseControl
{
	protected enum NetStatus
	{
		NC_STATUS_READY = 0,		
		NC_STATUS_BUSY 	= 1,				
		NC_STATUS_NOTCONNECTED = 2,
	}

	/// <summary>
	/// Starts not connected, with seq 1 and an empty ssid. Only OnLoginSuccess moves it to ready.
	/// </summary>
	public NetBaseControl( string netPath ) {
		NetPath = netPath;
		_sequence = 1;
		_ssid = string.Empty;

		_netConnectStatus = NetStatus.NC_STATUS_NOTCONNECTED;
	}


	////////////////////////
	/// 屬性
	////////////////////////
	/// <summary>
	/// 網路位置
	/// </summary>
	protected string NetPath { get; private set; }

	////////////////////////
	/// 成員變數
	////////////////////////
	/// <summary>
	/// 登入後的標頭
	/// </summary>
	protected Dictionary< string, string > _header;

	/// <summary>
	/// 登入後的SSID
	/// </summary>
	protected string _ssid;

	/// <summary>
	/// 連線的流水號
	/// </summary>
	protected int _sequence;

	/// <summary>
	/// 封包連線狀態
	/// </summary>
	protected NetStatus _netConnectStatus;	


	////////////////////////
	/// 檢查方法 
	////////////////////////
	public virtual bool IsReadyToSend() {
		// Only the ready state accepts a new batch; busy and not connected both refuse.
		return _netConnectStatus == NetStatus.NC_STATUS_READY;
	}

	public virtual bool IsConnect() {
		return _netConnectStatus != NetStatus.NC_STATUS_NOTCONNECTED;
	}


	////////////////////////
	/// 功能方法
	////////////////////////
	public virtual void OnLoginSuccess( string ssid, string session ) {
		// The ssid goes into each envelope, and the session becomes a PHPSESSID cookie header for
		// game posts.
		_ssid = ssid;
		_header = new Dictionary<string, string>();
		_header.Add( "Cookie", "PHPSESSID=" + session );
		//成功連線後準備發送
		_netConnectStatus = NetStatus.NC_STATUS_READY;
	}

    public void Close()
    {
        // Returns to not connected and raises DISCONNECT, so Send returns null and a new login is
        // accepted. _header and _sequence keep their values.
        _ssid = string.Empty;
        _netConnectStatus = NetStatus.NC_STATUS_NOTCONNECTED;

        NetBaseEvent<NetConnectEvent>.DispatchEvent( new NetConnectEvent( NetConnectType.EVENT_TYPE_DISCONNECT ) );
    }

	////////////////////////
	/// 通網方法 *CallSide
	////////////////////////	
	public virtual IEnumerator SendLoginRequests( RequestBuf buffer ) {
		// These defaults end at once without sending; subclasses override them.
		yield break;
	}

	public virtual IEnumerator SendGameRequests( RequestBuf buffer ) {		
		yield break;
	}


	////////////////////////
	/// 訊息回呼
	////////////////////////
	protected virtual void StartLoginRequest( WWWRequest request ) {
		// Param[0] of the request must be the NetMaskData, as NetControlV1 passes it. Each post
		// start raises an event, opens the mask and advances _sequence.
		NetBaseEvent< NetConnectEvent >.DispatchEvent( new NetConnectEvent( NetConnectType.EVENT_TYPE_LOGIN_TO_SERVER ) );
		ShowNetMask( (NetMaskData) request.Param[0] );
		_sequence++;
	}

	protected virtual void StartGameRequest( WWWRequest request ) {
		NetBaseEvent< NetConnectEvent >.DispatchEvent( new NetConnectEvent( NetConnectType.EVENT_TYPE_SENDREQUEST ) );
		ShowNetMask( (NetMaskData) request.Param[0] );
		_sequence++;
	}

	protected virtual void CompleteRequest( WWWRequest request ) {
		// Closing the mask runs in a separate coroutine after a 0.1 s delay.
		NetBaseEvent< NetConnectEvent >.DispatchEvent( new NetConnectEvent( NetConnectType.EVENT_TYPE_RECVREQUEST ) );
		CoroutineEx.StartCoroutine( HideNetMask( (NetMaskData) request.Param[0] ) );
	}


	
	/// <summary>
	/// 當Time out時
	/// </summary>
	/// <param name="req">Req.</param>
	protected virtual void TimeoutRequest( WWWRequest request ) {
		//發送通用的連線錯誤, 請求檢查網路連線的訊息
		NetBaseEvent< NetConnectEvent >.DispatchEvent( new NetConnectEvent( NetConnectType.EVENT_TYPE_REQUEST_TIMEOUT, new object[]{ request } ) );
		// Raises REQUEST_TIMEOUT with the request object. The waiting requests are released by the
		// sender's null-data path, not here.
		CoroutineEx.StartCoroutine( HideNetMask( (NetMaskData) request.Param[0] ) );
	}

	#region Net Mask
	private void ShowNetMask( NetMaskData data ) {
		NetBaseEvent< NetMaskEvent >.DispatchEvent( new NetMaskEvent( NetMaskEventType.OPEN, data ) );
	}

	private IEnumerator HideNetMask( NetMaskData data ) {
		yield return new WaitForSeconds( 0.1f );
		NetBaseEvent< NetMaskEvent >.DispatchEvent( new NetMaskEvent( NetMaskEventType.CLOSE, data ) );
	}
	#endregion
}
