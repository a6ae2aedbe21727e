using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Engine.RPCManager;
using Engine.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RpcManagerTests : IDisposable
	{
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly Socket _peer;
		private readonly List<string> _calls = new List<string>();
		private volatile bool _connected;
		private volatile bool _disconnected;

		public RpcManagerTests()
		{
			_listener.Start();
			RPCManager.OnConnectEvent = () => _connected = true;
			RPCManager.OnDisconnectEvent = () => _disconnected = true;

			RPCManager.Connect("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, () => RPCManager.Send(RPCSendProtocol.login, "amy"));

			Assert.True(FrameLoop.RunUntil(() => _listener.Pending(), 5));
			_peer = _listener.AcceptSocket();
			_peer.ReceiveTimeout = 5000;
			Assert.True(FrameLoop.RunUntil(() => _connected && RPCManager.IsConnected, 5));
		}

		public void Dispose()
		{
			RPCManager.Disconnect();
			RPCManager.OnConnectEvent = null;
			RPCManager.OnDisconnectEvent = null;
			_peer.Close();
			_listener.Stop();
		}

		private void Push(string json)
		{
			byte[] body = Encoding.UTF8.GetBytes(json);
			byte[] frame = new byte[body.Length + 3];
			BitConverter.GetBytes((ushort)body.Length).CopyTo(frame, 0);
			frame[2] = 1;
			body.CopyTo(frame, 3);
			_peer.Send(frame);
		}

		private byte[] Read(int length)
		{
			byte[] buffer = new byte[length];
			for (int read = 0; read < length; )
			{
				read += _peer.Receive(buffer, read, length - read, SocketFlags.None);
			}
			return buffer;
		}

		/// <summary>
		/// The next call the client sent, skipping keep-alives.
		/// </summary>
		private Json NextCall()
		{
			while (true)
			{
				byte[] head = Read(3);
				byte[] body = Read(BitConverter.ToUInt16(head, 0));
				if (head[2] == 1)
				{
					return Json.Parse(Encoding.UTF8.GetString(body));
				}
			}
		}

		[Fact]
		public void ConnectLogsInAndCallsAreSentAndReceivedByProtocol()
		{
			Json login = NextCall();
			Assert.Equal("login", login["func"].StringValue);
			Assert.Equal("amy", login["args"][0].StringValue);

			RPCManager.Register(RPCReceiveProtocol.chat, args => _calls.Add((string)args[1] + ":" + (string)args[2]));
			Push("{\"func\":\"chat\",\"args\":[1,\"bo\",\"hi\"]}");
			Assert.True(FrameLoop.RunUntil(() => _calls.Count > 0, 5));
			Assert.Equal(new[] { "bo:hi" }, _calls);

			RPCManager.Send(RPCSendProtocol.chat, 1, "hello");

			Json chat = NextCall();
			Assert.Equal("chat", chat["func"].StringValue);
			Assert.Equal(1, chat["args"][0].IntValue);
			Assert.Equal("hello", chat["args"][1].StringValue);
		}

		[Fact]
		public void EachProtocolReachesOnlyItsOwnHandlersUntilTheyAreUnregistered()
		{
			Action<Json> sysMsg = args => _calls.Add("sys " + (string)args[0][1]);
			RPCManager.Register(RPCReceiveProtocol.sys_msg, sysMsg);
			RPCManager.Register(RPCReceiveProtocol.card_broad, args => _calls.Add("card"));
			RPCManager.Register(RPCReceiveProtocol.card_broad, args => _calls.Add("card again"));

			Push("{\"func\":\"card_broad\",\"args\":[]}");
			Push("{\"func\":\"sys_msg\",\"args\":[[-2,\"up\"],[],0]}");
			Assert.True(FrameLoop.RunUntil(() => _calls.Count == 3, 5));
			Assert.Equal(new[] { "card", "card again", "sys up" }, _calls);

			RPCManager.Unregister(RPCReceiveProtocol.sys_msg, sysMsg);
			Push("{\"func\":\"sys_msg\",\"args\":[[-2,\"down\"],[],0]}");
			Push("{\"func\":\"card_broad\",\"args\":[]}");

			Assert.True(FrameLoop.RunUntil(() => _calls.Count == 5, 5));
			Assert.Equal(new[] { "card", "card again", "sys up", "card", "card again" }, _calls);
		}

		[Fact]
		public void DisconnectClosesTheConnectionAndLaterSendsAreDropped()
		{
			NextCall();

			RPCManager.Disconnect();

			Assert.True(_disconnected);
			Assert.False(RPCManager.IsConnected);
			RPCManager.Send(RPCSendProtocol.chat, 1, "late");
			Assert.Equal(0, ReceivedAfterClose());
		}

		/// <summary>
		/// What the peer still reads once the client has closed: a closed or reset link gives 0.
		/// </summary>
		private int ReceivedAfterClose()
		{
			try
			{
				return _peer.Receive(new byte[16]);
			}
			catch (SocketException)
			{
				return 0;
			}
		}
	}
}
