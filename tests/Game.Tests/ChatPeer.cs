using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Engine.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The chat server's end of the link on this machine: it takes the client's connection and
	/// reads and writes its frames (two length bytes, a type byte of 1 for a call, then the Json).
	/// </summary>
	internal sealed class ChatPeer : IDisposable
	{
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

		public ChatPeer()
		{
			_listener.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// The client's connection, once Accept has taken it.
		/// </summary>
		public Socket Socket { get; private set; }

		/// <summary>
		/// Takes the client's connection when it comes, running frames while it is on its way.
		/// </summary>
		public void Accept()
		{
			Assert.True(FrameLoop.RunUntil(() => _listener.Pending(), 5));
			Socket = _listener.AcceptSocket();
			Socket.ReceiveTimeout = 5000;
		}

		public static byte[] Frame(string json)
		{
			byte[] body = Encoding.UTF8.GetBytes(json);
			byte[] frame = new byte[body.Length + 3];
			BitConverter.GetBytes((ushort)body.Length).CopyTo(frame, 0);
			frame[2] = 1;
			body.CopyTo(frame, 3);
			return frame;
		}

		public void Push(string json)
		{
			Socket.Send(Frame(json));
		}

		public byte[] Read(int length)
		{
			byte[] buffer = new byte[length];
			for (int read = 0; read < length; )
			{
				read += Socket.Receive(buffer, read, length - read, SocketFlags.None);
			}
			return buffer;
		}

		/// <summary>
		/// The next call the client sent, skipping keep-alives.
		/// </summary>
		public Json NextCall()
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

		public void Dispose()
		{
			if (Socket != null)
			{
				Socket.Close();
			}
			_listener.Stop();
		}
	}
}
