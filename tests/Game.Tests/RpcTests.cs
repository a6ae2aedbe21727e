using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Engine.Utility;
using TELDALOR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class RpcTests : IDisposable
	{
		private readonly ChatPeer _chat = new ChatPeer();
		private readonly RPC _rpc;
		private readonly List<string> _calls = new List<string>();

		public RpcTests()
		{
			_rpc = new RPC("127.0.0.1", _chat.Port);
			_rpc.Register("chat", args => _calls.Add((string)args[1] + ":" + (string)args[2]));
			_rpc.Connect();
			_chat.Accept();
			Assert.True(SpinWait.SpinUntil(_rpc.IsConnected, 5000));
		}

		public void Dispose()
		{
			_rpc.Close();
			_chat.Dispose();
		}

		private void RunFor(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				_rpc.Run();
				Thread.Sleep(1);
			}
		}

		[Fact]
		public void CallWritesALengthTypeAndJsonFrame()
		{
			Assert.True(_rpc.Call("login", "c#登入"));

			byte[] head = _chat.Read(3);
			Assert.Equal(1, head[2]);
			byte[] body = _chat.Read(BitConverter.ToUInt16(head, 0));
			Json message = Json.Parse(Encoding.UTF8.GetString(body));
			Assert.Equal("login", message["func"].StringValue);
			Assert.Equal("c#登入", message["args"][0].StringValue);
		}

		[Fact]
		public void FramesReachTheRegisteredCallbackWhetherSplitOrJoined()
		{
			byte[] frame = ChatPeer.Frame("{\"func\":\"chat\",\"args\":[1,\"amy\",\"hi\"]}");
			_chat.Socket.Send(frame, 0, 5, SocketFlags.None);
			RunFor(30);
			Assert.Empty(_calls);

			_chat.Socket.Send(frame, 5, frame.Length - 5, SocketFlags.None);
			RunFor(30);
			Assert.Equal(new[] { "amy:hi" }, _calls);

			// Two frames that arrive in one read are both dispatched.
			List<byte> two = new List<byte>(ChatPeer.Frame("{\"func\":\"chat\",\"args\":[1,\"bo\",\"a\"]}"));
			two.AddRange(ChatPeer.Frame("{\"func\":\"chat\",\"args\":[1,\"bo\",\"b\"]}"));
			_chat.Socket.Send(two.ToArray());
			RunFor(30);
			Assert.Equal(new[] { "amy:hi", "bo:a", "bo:b" }, _calls);
		}

		[Fact]
		public void NothingIsDispatchedAfterUnregister()
		{
			Action<Json> sysMsg = args => _calls.Add("sys");
			_rpc.Register("sys_msg", sysMsg);
			_rpc.Unregister("sys_msg", sysMsg);

			_chat.Socket.Send(ChatPeer.Frame("{\"func\":\"sys_msg\",\"args\":[[-2,\"x\"],[],0]}"));
			RunFor(30);

			Assert.Empty(_calls);
		}

		/// <summary>
		/// The peer resets the link: with a keep-alive of 0 a frame's keep-alive send meets the reset
		/// first, with 5 the receive does.
		/// </summary>
		[Theory]
		[InlineData(0)]
		[InlineData(5)]
		public void ALinkThePeerResetsIsClosedAndReportedOnce(int keepAlive)
		{
			int disconnects = 0;
			_rpc.OnDisconnect = rpc => disconnects++;
			_rpc.KeepAlive = keepAlive;
			_chat.Socket.LingerState = new LingerOption(true, 0);
			_chat.Socket.Close();

			RunFor(30);
			_rpc.Close();

			Assert.Equal(1, disconnects);
			Assert.False(_rpc.IsConnected());
		}
	}
}
