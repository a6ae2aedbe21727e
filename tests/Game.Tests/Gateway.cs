using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Net;
using Engine.Utility;

namespace Game.Tests
{
	/// <summary>
	/// The game's gateway on this machine: it answers the login with a session and each command
	/// with the reply set for its rid (status 0 and no data when none is), and keeps every command
	/// sent.
	/// </summary>
	internal sealed class Gateway : IDisposable
	{
		private readonly LocalServer _server = new LocalServer();
		private readonly Dictionary<int, string> _replies = new Dictionary<int, string>();
		private readonly List<Json> _sent = new List<Json>();

		public Gateway()
		{
			_server.Answer = Answer;
		}

		/// <summary>
		/// Points NetManager at the gateway and logs in, as LoginController does; the login's own
		/// command is then forgotten.
		/// </summary>
		public void LogIn()
		{
			NetManager.Initialize(_server.Url + "includes/tools/mobile_gateway.php", NetMode.Version1);
			LoginRequest login = LoginRequest.Login("player", "pw", "7", GamePlatform.Google);
			Routines.Run(Routines.Wait(NetManager.SendLoginRrequest(login, new NetMaskData(NetMaskType.NONE))));
			NetManager.OnLoginSuccess(login.Result["ssid"].StringValue, login.Result["session"].StringValue);
			lock (_replies)
			{
				_sent.Clear();
			}
		}

		public void Reply(int rid, int status, string data)
		{
			lock (_replies)
			{
				_replies[rid] = "{\"status\":" + status + ",\"data\":" + data + "}";
			}
		}

		/// <summary>
		/// The data of each command sent with the rid, in order.
		/// </summary>
		public List<string> Sent(int rid)
		{
			lock (_replies)
			{
				return _sent.FindAll(c => c["rid"].IntValue == rid).ConvertAll(c => c["data"] == null ? "" : Json.Stringify(c["data"], true));
			}
		}

		public void Dispose()
		{
			_server.Dispose();
		}

		private KeyValuePair<int, string> Answer(LocalServer.Hit hit)
		{
			Json cmds = Json.Parse(hit.Form("cmd"))["cmds"];
			List<string> results = new List<string>();
			lock (_replies)
			{
				foreach (Json cmd in cmds)
				{
					int rid = cmd["rid"].IntValue;
					_sent.Add(cmd);
					string reply = rid == 0
						? "{\"status\":0,\"data\":{\"ssid\":\"S1\",\"session\":\"abc\",\"newbie\":0}}"
						: _replies.ContainsKey(rid) ? _replies[rid] : "{\"status\":0,\"data\":{}}";
					results.Add("{\"rid\":" + rid + "," + reply.Substring(1));
				}
			}
			return LocalServer.Reply(200, "{\"status\":0,\"cmds\":[" + string.Join(",", results) + "]}");
		}
	}
}
