using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Engine.RPCManager;
using Engine.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test connects the static RPCManager to a local ChatPeer and logs in as amy. Dispose
	/// disconnects and clears the static events so they do not reach the next test.
	/// </summary>
	public class RpcManagerTests : IDisposable
	{
		private readonly ChatPeer _chat = new ChatPeer();
		private readonly List<string> _calls = new List<string>();
		private volatile bool _connected;
		private volatile bool _disconnected;

		public RpcManagerTests()
		{
			RPCManager.OnConnectEvent = () => _connected = true;
			RPCManager.OnDisconnectEvent = () => _disconnected = true;

			// The callback sends login once connected, so it is always the first call the peer
			// reads.
			RPCManager.Connect("127.0.0.1", _chat.Port, () => RPCManager.Send(RPCSendProtocol.login, "amy"));

			_chat.Accept();
			// Waits up to 5 for both the connect event and the flag, pumping frames meanwhile.
			Assert.True(FrameLoop.RunUntil(() => _connected && RPCManager.IsConnected, 5));
		}

		public void Dispose()
		{
			RPCManager.Disconnect();
			RPCManager.OnConnectEvent = null;
			RPCManager.OnDisconnectEvent = null;
			_chat.Dispose();
		}

		[Fact]
		public void ConnectLogsInAndCallsAreSentAndReceivedByProtocol()
		{
			Json login = _chat.NextCall();
			Assert.Equal("login", login["func"].StringValue);
			Assert.Equal("amy", login["args"][0].StringValue);

			RPCManager.Register(RPCReceiveProtocol.chat, args => _calls.Add((string)args[1] + ":" + (string)args[2]));
			_chat.Push("{\"func\":\"chat\",\"args\":[1,\"bo\",\"hi\"]}");
			Assert.True(FrameLoop.RunUntil(() => _calls.Count > 0, 5));
			Assert.Equal(new[] { "bo:hi" }, _calls);

			RPCManager.Send(RPCSendProtocol.chat, 1, "hello");

			Json chat = _chat.NextCall();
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
			// Two handlers on one protocol are both called, in the order they were registered.
			RPCManager.Register(RPCReceiveProtocol.card_broad, args => _calls.Add("card again"));

			_chat.Push("{\"func\":\"card_broad\",\"args\":[]}");
			_chat.Push("{\"func\":\"sys_msg\",\"args\":[[-2,\"up\"],[],0]}");
			Assert.True(FrameLoop.RunUntil(() => _calls.Count == 3, 5));
			Assert.Equal(new[] { "card", "card again", "sys up" }, _calls);

			RPCManager.Unregister(RPCReceiveProtocol.sys_msg, sysMsg);
			_chat.Push("{\"func\":\"sys_msg\",\"args\":[[-2,\"down\"],[],0]}");
			_chat.Push("{\"func\":\"card_broad\",\"args\":[]}");

			// The unregistered sys_msg adds nothing, so only the two card handlers make up the
			// count of 5.
			Assert.True(FrameLoop.RunUntil(() => _calls.Count == 5, 5));
			Assert.Equal(new[] { "card", "card again", "sys up", "card", "card again" }, _calls);
		}

		[Fact]
		public void DisconnectClosesTheConnectionAndLaterSendsAreDropped()
		{
			// Takes the login off first, so it is not read as a send made after closing.
			_chat.NextCall();

			RPCManager.Disconnect();

			// Disconnect raises its event at once, with no frame run.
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
				return _chat.Socket.Receive(new byte[16]);
			}
			catch (SocketException)
			{
				return 0;
			}
		}
	}
}
