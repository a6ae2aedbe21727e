/*
 * TCP client for a JSON remote-call protocol. Each frame is a two-byte payload length, a one-byte
 * type and a UTF-8 JSON payload; type 1 frames carry func and args, and incoming ones invoke the
 * callbacks registered under func. Run must be called repeatedly: it reconnects when allowed,
 * sends keep-alives, polls without blocking and dispatches at most one frame per call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Engine.Utility;

namespace TELDALOR
{
	public class RPC
	{
		private const int DEFAULT_KEEP_ALIVE = 5;
		private const int DEFAULT_RECONNECT_DELAY = 10;
		private const ushort DEFAULT_CONNECT_RETRY = 5;

		protected Socket _sock;
		protected IPEndPoint _iep;
		protected ushort _recv_len;
		protected byte[] _recv_buff;
		protected bool _auto_connect;
		protected DateTime _last_connect;
		protected DateTime _last_alive;
		protected ushort _connect_retry;
		protected Dictionary<string, Action<Json>> _funcs;

		public RPC(string ip, int port, bool auto_connect = false, ushort max_recv_buff = 65535)
		{
			_sock = null;
			IPAddress address = IPAddress.Parse(ip);
			_iep = new IPEndPoint(address, port);
			_recv_buff = new byte[max_recv_buff];
			_recv_len = 0;
			_auto_connect = auto_connect;
			_funcs = new Dictionary<string, Action<Json>>();

			KeepAlive = DEFAULT_KEEP_ALIVE;
			// Backdating both clocks lets the first Run after construction send a keep-alive or
			// try a reconnect at once.
			_last_alive = DateTime.Now.Subtract(new TimeSpan(0, 0, KeepAlive));
			ReconnectDelay = DEFAULT_RECONNECT_DELAY;
			_last_connect = DateTime.Now.Subtract(new TimeSpan(0, 0, ReconnectDelay));

			OnConnect = OnDisconnect = OnErrorConnect = null;
			Connecting = false;
			_connect_retry = 0;
			MaxConnectRetry = DEFAULT_CONNECT_RETRY;
		}

		public int KeepAlive { get; set; }

		public int ReconnectDelay { get; set; }

		public bool Connecting { get; private set; }

		public ushort MaxConnectRetry { get; set; }

		public OnEvent OnConnect { get; set; }

		public OnEvent OnDisconnect { get; set; }

		public OnEvent OnErrorConnect { get; set; }

		~RPC()
		{
			Close();
		}

		public void Register(string name, Action<Json> cb)
		{
			if (_funcs.ContainsKey(name))
			{
				// Callbacks are combined, so registering the same one twice makes it fire twice.
				// Unregister removes one occurrence and drops the name once none remain.
				_funcs[name] += cb;
			}
			else
			{
				_funcs.Add(name, cb);
			}
		}

		public void Unregister(string name, Action<Json> cb)
		{
			if (_funcs.ContainsKey(name))
			{
				_funcs[name] -= cb;
				if (_funcs[name] == null)
				{
					_funcs.Remove(name);
				}
			}
		}

		private void DispatchCB(string name, Json args)
		{
			if (_funcs.ContainsKey(name))
			{
				_funcs[name](args);
			}
		}

		public void Connect()
		{
			if (Connecting)
			{
				return;
			}
			if (!IsConnected())
			{
				Connecting = true;
				_last_connect = _last_alive = DateTime.Now;
				_recv_len = 0;
				try
				{
					_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					// Linger on with a zero timeout makes Close reset the connection at once and
					// discard unsent data.
					_sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(true, 0));
					_sock.BeginConnect(_iep, new AsyncCallback(ConnectCB), _sock);
				}
				catch
				{
					ErrorConnect();
				}
			}
		}

		public bool IsConnected()
		{
			return _sock != null && _sock.Connected;
		}

		public bool Call(string func, params object[] args)
		{
			Json message = (Json)new Dictionary<string, object>() { { "func", func }, { "args", args } };
			byte[] payload = Encoding.UTF8.GetBytes(message.ToString());
			if (payload.Length > 65535)
			{
				return false;
			}
			// A 10-byte payload gives a 13-byte packet: the length in bytes 0 and 1 in
			// BitConverter's machine byte order, type 1 in byte 2, and the payload from byte 3.
			byte[] packet = new byte[3 + payload.Length];
			Array.Copy(BitConverter.GetBytes((ushort)payload.Length), packet, 2);
			Array.Copy(BitConverter.GetBytes((short)1), 0, packet, 2, 1);
			Array.Copy(payload, 0, packet, 3, payload.Length);
			// True only when every byte was sent; Send returns 0 when not connected, so a call
			// made while disconnected returns false.
			return Send(packet) == packet.Length;
		}

		public void Run()
		{
			if (Connecting)
			{
				return;
			}
			if (!IsConnected())
			{
				if (_auto_connect && _connect_retry < MaxConnectRetry)
				{
					// Convert.ToInt32 rounds the elapsed seconds to the nearest whole number, so
					// 9.6 seconds counts as 10 and meets a 10-second delay. Retries stop after
					// MaxConnectRetry attempts until a successful connect resets the count.
					if (Convert.ToInt32(DateTime.Now.Subtract(_last_connect).TotalSeconds) >= ReconnectDelay)
					{
						_connect_retry++;
						Connect();
					}
				}
				return;
			}
			try
			{
				if (Convert.ToInt32(DateTime.Now.Subtract(_last_alive).TotalSeconds) >= KeepAlive)
				{
					SysAlive();
				}
				// Dispatch runs even when no new bytes arrived, so frames already buffered keep
				// draining one per Run.
				if (Recv() >= 0)
				{
					Dispatch();
				}
			}
			catch
			{
				Close();
			}
		}

		protected int Send(byte[] data)
		{
			if (!IsConnected())
			{
				return 0;
			}
			// Any send resets the keep-alive clock, so keep-alives go out only after KeepAlive
			// seconds with no sending.
			_last_alive = DateTime.Now;
			return _sock.Send(data);
		}

		protected int Recv()
		{
			if (!_sock.Poll(0, SelectMode.SelectRead))
			{
				return 0;
			}
			byte[] buffer = new byte[1024];
			int length = _sock.Receive(buffer);
			// Zero bytes means the peer closed. The connection is also closed when the buffered
			// total would reach the buffer size, e.g. 65000 held plus 600 read with a 65535-byte
			// buffer.
			if (length == 0 || _recv_len + length >= _recv_buff.Length)
			{
				Close();
				return -1;
			}
			Array.Copy(buffer, 0, _recv_buff, _recv_len, length);
			_recv_len += (ushort)length;
			return length;
		}

		protected void SysAlive()
		{
			byte[] packet = new byte[] { 1, 0, 0, 0 };
			Send(packet);
		}

		/// <summary>
		/// A link that broke in a send or receive no longer counts as connected, but its socket is
		/// still open and is closed here; a closed socket is let go, so it is closed once.
		/// </summary>
		public void Close()
		{
			if (_sock == null || Connecting)
			{
				return;
			}
			if (_sock.Connected)
			{
				_sock.Shutdown(SocketShutdown.Both);
			}
			_sock.Close();
			_sock = null;
			_last_connect = DateTime.Now;
			if (OnDisconnect != null)
			{
				OnDisconnect(this);
			}
		}

		/// <summary>
		/// Handles at most one complete frame per call, so leftover frames wait for the next Runs.
		/// </summary>
		protected void Dispatch()
		{
			if (_recv_len < 3)
			{
				return;
			}
			ushort length = BitConverter.ToUInt16(_recv_buff, 0);
			byte type = _recv_buff[2];
			if (length + 3 > _recv_len)
			{
				return;
			}
			// Frames of other types, or with an empty payload, are consumed without dispatch.
			if (type == 1 && length > 0)
			{
				byte[] payload = new byte[length];
				Array.Copy(_recv_buff, 3, payload, 0, length);
				string text = Encoding.UTF8.GetString(payload).Trim('\n');
				Json message = Json.Parse(text);
				DispatchCB(message["func"].StringValue, message["args"]);
			}
			int packetLength = length + 3;
			_recv_len -= (ushort)packetLength;
			if (_recv_len <= 0)
			{
				_recv_len = 0;
			}
			else
			{
				// With 20 bytes buffered and a 10-byte payload, 13 bytes are consumed and the
				// remaining 7 move to the front.
				Array.Copy(_recv_buff, packetLength, _recv_buff, 0, _recv_len);
			}
		}

		private void ErrorConnect()
		{
			Connecting = false;
			_sock.Close();
			_sock = null;
			if (OnErrorConnect != null)
			{
				OnErrorConnect(this);
			}
		}

		protected void ConnectCB(IAsyncResult ar)
		{
			try
			{
				// This callback can run off the thread that calls Run, so OnConnect and
				// OnErrorConnect may run there too.
				_last_connect = DateTime.Now;
				Connecting = false;
				_sock.EndConnect(ar);
				if (IsConnected())
				{
					_connect_retry = 0;
					if (OnConnect != null)
					{
						OnConnect(this);
					}
				}
			}
			catch
			{
				ErrorConnect();
			}
		}
	}
}
