// Stand-in for the game's chat server: relays chat calls between clients and sends lines typed on its input as announcements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace ChatServer
{
	/// <summary>
	/// Frames are a 2-byte little-endian length, a 1-byte type and a body; a type-1 body is UTF-8
	/// JSON {"func", "args"}. Other frames, such as keep-alives, are skipped.
	/// </summary>
	public static class Program
	{
		private static readonly Dictionary<NetworkStream, string> _clients = new Dictionary<NetworkStream, string>();

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 9955;
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Chat server on 127.0.0.1:{0}", port);
			new Thread(() =>
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => Serve(client.GetStream())) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Broadcast("sys_msg", new object[] { new object[] { -2, line }, new object[0], 0 });
			}
			Thread.Sleep(Timeout.Infinite);
		}

		private static void Serve(NetworkStream stream)
		{
			lock (_clients)
			{
				_clients[stream] = "";
			}
			try
			{
				byte[] head = new byte[3];
				while (ReadFully(stream, head))
				{
					byte[] body = new byte[head[0] | head[1] << 8];
					if (!ReadFully(stream, body))
					{
						break;
					}
					if (head[2] == 1)
					{
						Handle(stream, JsonDocument.Parse(body).RootElement);
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Client dropped: {0}", e.Message);
			}
			lock (_clients)
			{
				_clients.Remove(stream);
			}
		}

		private static void Handle(NetworkStream stream, JsonElement call)
		{
			string func = call.GetProperty("func").GetString();
			JsonElement args = call.GetProperty("args");
			if (func == "login")
			{
				lock (_clients)
				{
					_clients[stream] = args[0].GetString();
				}
				Console.WriteLine("login: {0}", args[0].GetString());
			}
			else if (func == "chat")
			{
				string nickname;
				lock (_clients)
				{
					nickname = _clients[stream];
				}
				Broadcast("chat", new object[] { args[0], nickname, args[1] });
			}
		}

		private static void Broadcast(string func, object[] args)
		{
			byte[] body = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { { "func", func }, { "args", args } });
			byte[] frame = new byte[body.Length + 3];
			frame[0] = (byte)body.Length;
			frame[1] = (byte)(body.Length >> 8);
			frame[2] = 1;
			body.CopyTo(frame, 3);
			lock (_clients)
			{
				foreach (NetworkStream client in _clients.Keys)
				{
					try
					{
						client.Write(frame, 0, frame.Length);
					}
					catch (IOException)
					{
					}
				}
			}
		}

		private static bool ReadFully(Stream stream, byte[] buffer)
		{
			for (int read = 0, n; read < buffer.Length; read += n)
			{
				if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
