/*
 * Static front end over one RPC connection. Connect builds a fresh RPC, hooks its connect and
 * disconnect callbacks, starts connecting and starts a coroutine that pumps it once per frame. On
 * connect, the login callback runs before OnConnectEvent. Send, Register and Unregister map a
 * protocol enum to its lowercased name and do nothing before the first Connect.
 */
using System;
using System.Collections;
using UnityEngine;
using TELDALOR;
using Engine.Utility;

namespace Engine.RPCManager
{
	public class RPCManager
	{
		static TELDALOR.RPC _rpc;
		public delegate void OnLoginFun();
		private static OnLoginFun OnLogin;

		public static Action OnConnectEvent { get; set; }
		public static Action OnDisconnectEvent { get; set; }
		public static bool IsConnected
		{
			get
			{
				if(_rpc == null)
				{
					return false;
				}
				return _rpc.IsConnected();
			}
		}

		/// <summary>
		/// Each call replaces _rpc and drops the handlers registered on the old instance, so
		/// Register again afterwards. onLoginFun must not be null because OnConnect calls it
		/// unchecked. Each call also starts another Run loop.
		/// </summary>
		public static void Connect(string ip, int port, OnLoginFun onLoginFun, bool auto_connect = false, ushort max_recv_buff = 65535)
		{
			_rpc = new TELDALOR.RPC(ip, port, auto_connect, max_recv_buff);
			_rpc.OnConnect = OnConnect;
			_rpc.OnDisconnect = OnDisconnect;
			OnLogin = onLoginFun;
			_rpc.Connect();
			CoroutineEx.StartCoroutine(Run());
		}

		public static void Disconnect()
		{
			if(_rpc != null && _rpc.IsConnected())
			{
				_rpc.Close();
			}
		}

		private static IEnumerator Run()
		{
			while(true)
			{
				_rpc.Run();
				yield return new WaitForEndOfFrame();
			}
		}

		static void OnConnect(TELDALOR.RPC rpc)
		{
			OnLogin();
			if(OnConnectEvent != null)
			{
				OnConnectEvent();
			}
		}

		static void OnDisconnect(TELDALOR.RPC rpc)
		{
			if(OnDisconnectEvent != null)
			{
				OnDisconnectEvent();
			}
		}

/// <summary>
/// Send rpc data to server. 
/// </summary>
/// <param name="protocolSend"></param> 封包型態列舉
/// <param name="args"></param> 要送的資料列表
		public static void Send(RPCSendProtocol protocolSend, params object[] args)
		{
			if(_rpc != null)
			{
				// The wire function name is the enum member name lowercased, e.g. a member GetInfo
				// is sent as getinfo.
				_rpc.Call(protocolSend.ToString().ToLower(),args);
			}
		}

/// <summary>
/// Register the protocol and wrote it down in RPC managemnet system
/// </summary>
/// <param name="protocolReceive">the protocol name that you want to register</param>
/// <param name="cb"></param> Action<Json>, 收到rpc封包時觸發的callback（當rpc收到封包時, 會透過manager尋找已經註冊儲存在系統的函式）
		public static void Register(RPCReceiveProtocol protocolReceive, Action<Json> cb)
		{
			if(_rpc != null)
			{
				_rpc.Register(protocolReceive.ToString().ToLower(),cb);
			}
		}

		public static void Unregister(RPCReceiveProtocol protocolReceive, Action<Json> cb)
		{
			if(_rpc != null)
			{
				_rpc.Unregister(protocolReceive.ToString().ToLower(), cb);
			}
		}
	}
}
