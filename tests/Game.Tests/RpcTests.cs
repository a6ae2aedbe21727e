using System;
using System.Collections.Generic;
using System.Net;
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
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly RPC _rpc;
		private readonly Socket _peer;
		private readonly List<string> _calls = new List<string>();

		public RpcTests()
		{
			_listener.Start();
			_rpc = new RPC("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port);
			_rpc.Register("chat", args => _calls.Add((string)args[1] + ":" + (string)args[2]));
			_rpc.Connect();
			_peer = _listener.AcceptSocket();
			Assert.True(SpinWait.SpinUntil(_rpc.IsConnected, 5000));
		}

		public void Dispose()
		{
			_rpc.Close();
			_peer.Close();
			_listener.Stop();
		}

		private static byte[] Frame(string json)
		{
			byte[] body = Encoding.UTF8.GetBytes(json);
			byte[] frame = new byte[body.Length + 3];
			BitConverter.GetBytes((ushort)body.Length).CopyTo(frame, 0);
			frame[2] = 1;
			body.CopyTo(frame, 3);
			return frame;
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

			byte[] head = new byte[3];
			Assert.Equal(3, _peer.Receive(head));
			int length = BitConverter.ToUInt16(head, 0);
			Assert.Equal(1, head[2]);
			byte[] body = new byte[length];
			int read = 0;
			while (read < length)
			{
				read += _peer.Receive(body, read, length - read, SocketFlags.None);
			}
			Json message = Json.Parse(Encoding.UTF8.GetString(body));
			Assert.Equal("login", message["func"].StringValue);
			Assert.Equal("c#登入", message["args"][0].StringValue);
		}

		[Fact]
		public void FramesReachTheRegisteredCallbackWhetherSplitOrJoined()
		{
			byte[] frame = Frame("{\"func\":\"chat\",\"args\":[1,\"amy\",\"hi\"]}");
			_peer.Send(frame, 0, 5, SocketFlags.None);
			RunFor(30);
			Assert.Empty(_calls);

			_peer.Send(frame, 5, frame.Length - 5, SocketFlags.None);
			RunFor(30);
			Assert.Equal(new[] { "amy:hi" }, _calls);

			// Two frames that arrive in one read are both dispatched.
			List<byte> two = new List<byte>(Frame("{\"func\":\"chat\",\"args\":[1,\"bo\",\"a\"]}"));
			two.AddRange(Frame("{\"func\":\"chat\",\"args\":[1,\"bo\",\"b\"]}"));
			_peer.Send(two.ToArray());
			RunFor(30);
			Assert.Equal(new[] { "amy:hi", "bo:a", "bo:b" }, _calls);
		}

		[Fact]
		public void NothingIsDispatchedAfterUnregister()
		{
			Action<Json> sysMsg = args => _calls.Add("sys");
			_rpc.Register("sys_msg", sysMsg);
			_rpc.Unregister("sys_msg", sysMsg);

			_peer.Send(Frame("{\"func\":\"sys_msg\",\"args\":[[-2,\"x\"],[],0]}"));
			RunFor(30);

			Assert.Empty(_calls);
		}
	}
}
