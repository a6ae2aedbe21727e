/*
 * Exercises NetManager against a real HTTP server on the loopback address. LocalServer records
 * each request on its listener thread and answers it through a replaceable Answer function.
 * NetTests registers callbacks on NetBaseEvent and collects the error, connect, mask and system
 * events they receive. A typical test logs in through LogIn, sets the server's answer and sends
 * TeamRequest objects. It then pumps frames with FrameLoop.RunUntil until the routines built by
 * Awaited have resumed past the waits NetManager returned, and reads the posted form field cmd as
 * JSON, the requests' Status and Result, and the collected events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Engine.Net;
using Engine.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// An HTTP server on 127.0.0.1 for the tests: it keeps each request it gets and answers it with Answer.
	/// </summary>
	internal sealed class LocalServer : IDisposable
	{
		/// <summary>
		/// One recorded request: its method, its raw URL with path and query, its Cookie header and
		/// its whole body read as UTF-8 text.
		/// </summary>
		internal sealed class Hit
		{
			public string Method;
			public string Url;
			public string Cookie;
			public string Body;

			/// <summary>
			/// Reads a field of a URL-encoded form body: each '&amp;'-separated pair is split at
			/// its first '=', the decoded name is compared, and the decoded value of the first
			/// match is returned. For Body "cmd=%7B%7D&amp;x=1", Form("cmd") gives "{}", and a name
			/// that is absent gives null.
			/// </summary>
			public string Form(string name)
			{
				foreach (string pair in Body.Split('&'))
				{
					int equals = pair.IndexOf('=');
					// A pair with no '=' (index -1) or with an empty name (index 0) is passed
					// over.
					if (equals > 0 && WebUtility.UrlDecode(pair.Substring(0, equals)) == name)
					{
						return WebUtility.UrlDecode(pair.Substring(equals + 1));
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Written on the listener's callback thread and read by the test thread, so every access
		/// locks the list.
		/// </summary>
		private readonly List<Hit> _hits = new List<Hit>();
		private HttpListener _listener;

		public LocalServer()
		{
			// Port 0 makes the OS pick a free port, and the probe is stopped so HttpListener can
			// bind it. If something takes the port in between, Start throws and another port is
			// tried. The filter catches attempts 0 to 4, so a sixth failure escapes the
			// constructor.
			for (int attempt = 0; ; attempt++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				Url = "http://127.0.0.1:" + port + "/";
				_listener = new HttpListener();
				_listener.Prefixes.Add(Url);
				try
				{
					_listener.Start();
					break;
				}
				catch (HttpListenerException) when (attempt < 5)
				{
				}
			}
			// Until a test sets Answer, every request gets status 200 with an empty body.
			Answer = hit => Reply(200, "");
			// Starts the accept chain; each OnContext call queues the next accept.
			_listener.BeginGetContext(OnContext, null);
		}

		public string Url { get; private set; }

		/// <summary>
		/// The status code and body for a request; runs on the server's thread.
		/// </summary>
		public Func<Hit, KeyValuePair<int, string>> Answer { get; set; }

		/// <summary>
		/// A copy taken under the lock, so a caller can count and index it while new requests keep
		/// arriving.
		/// </summary>
		public List<Hit> Hits
		{
			get { lock (_hits) { return new List<Hit>(_hits); } }
		}

		public static KeyValuePair<int, string> Reply(int status, string body)
		{
			return new KeyValuePair<int, string>(status, body);
		}

		private void OnContext(IAsyncResult result)
		{
			try
			{
				HttpListenerContext context = _listener.EndGetContext(result);
				// The next accept is queued before this request is handled, so an Answer that
				// blocks does not stop later requests from being accepted.
				_listener.BeginGetContext(OnContext, null);
				Hit hit = new Hit
				{
					Method = context.Request.HttpMethod,
					Url = context.Request.RawUrl,
					Cookie = context.Request.Headers["Cookie"],
					Body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd(),
				};
				// The hit is recorded before Answer runs, so a test polling Hits sees a post whose
				// answer is still being held back.
				lock (_hits)
				{
					_hits.Add(hit);
				}
				KeyValuePair<int, string> answer = Answer(hit);
				byte[] body = Encoding.UTF8.GetBytes(answer.Value);
				context.Response.StatusCode = answer.Key;
				// The length is the UTF-8 byte count, which can differ from the string's character
				// count.
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// The listener was closed, or the client went away.
			}
		}

		/// <summary>
		/// Closing the listener ends the accept chain: the pending EndGetContext throws and
		/// OnContext swallows the exception.
		/// </summary>
		public void Dispose()
		{
			_listener.Close();
		}
	}

	public class NetTests : IDisposable
	{
		/// <summary>
		/// A game request whose rid comes from the constructor. Rid is marked JsonIgnore, so only
		/// Team is serialized into the command data, as the post checked in the first test shows
		/// with {"Team":"Tigers"}.
		/// </summary>
		private class TeamRequest : BaseRequest
		{
			private readonly int _rid;

			public TeamRequest(int rid, string team)
			{
				_rid = rid;
				Team = team;
			}

			[JsonIgnore]
			public override int Rid
			{
				get { return _rid; }
			}

			public string Team { get; set; }

			/// <summary>
			/// The result NetMode.Debug answers with: status 0 and data holding the team and rid,
			/// built as JSON text.
			/// </summary>
			public override Json GetDebugData()
			{
				Json data = new Json();
				data["status"] = 0;
				data["data"] = Json.Parse("{\"team\":\"" + Team + "\",\"rid\":" + _rid + "}");
				return data;
			}
		}

		private readonly LocalServer _server = new LocalServer();
		private readonly List<NetConnectErrorEvent> _errors = new List<NetConnectErrorEvent>();
		private readonly List<NetConnectEvent> _connects = new List<NetConnectEvent>();
		private readonly List<NetMaskEvent> _masks = new List<NetMaskEvent>();
		private readonly List<Json> _systems = new List<Json>();
		/// <summary>
		/// The handlers are kept in fields because Dispose must hand RemoveCallback the same
		/// delegate instances the constructor added.
		/// </summary>
		private readonly Action<NetConnectErrorEvent> _onError;
		private readonly Action<NetConnectEvent> _onConnect;
		private readonly Action<NetMaskEvent> _onMask;
		private readonly Action<Json> _onSystem;

		/// <summary>
		/// xUnit makes a new instance for each test, so the callbacks registered here and removed
		/// in Dispose collect only that test's events. The Json channel receives the sys objects of
		/// command results.
		/// </summary>
		public NetTests()
		{
			_onError = e => _errors.Add(e);
			_onConnect = e => _connects.Add(e);
			_onMask = e => _masks.Add(e);
			_onSystem = e => _systems.Add(e);
			NetBaseEvent<NetConnectErrorEvent>.AddCallback(_onError);
			NetBaseEvent<NetConnectEvent>.AddCallback(_onConnect);
			NetBaseEvent<NetMaskEvent>.AddCallback(_onMask);
			NetBaseEvent<Json>.AddCallback(_onSystem);
		}

		public void Dispose()
		{
			NetBaseEvent<NetConnectErrorEvent>.RemoveCallback(_onError);
			NetBaseEvent<NetConnectEvent>.RemoveCallback(_onConnect);
			NetBaseEvent<NetMaskEvent>.RemoveCallback(_onMask);
			NetBaseEvent<Json>.RemoveCallback(_onSystem);
			_server.Dispose();
		}

		private string Gateway
		{
			get { return _server.Url + "includes/tools/mobile_gateway.php"; }
		}

		/// <summary>
		/// Yields the wait once, so the scheduler resumes the routine only when the wait completes,
		/// and then runs then.
		/// </summary>
		private static IEnumerator Then(object wait, Action then)
		{
			yield return wait;
			then();
		}

		/// <summary>
		/// Yields the wait in a routine, as the game's callers do, and tells when it has gone on.
		/// </summary>
		private static Func<bool> Awaited(object wait)
		{
			// The flag lives in an array shared by the lambda that sets it and the function that
			// reads it.
			bool[] done = { false };
			CoroutineEx.StartCoroutine(Then(wait, () => done[0] = true));
			return () => done[0];
		}

		private static KeyValuePair<int, string> Answer(string body)
		{
			return LocalServer.Reply(200, body);
		}

		/// <summary>
		/// Logs in as LoginController does: the login request, then OnLoginSuccess with the answer's ssid and session.
		/// </summary>
		private LoginRequest LogIn()
		{
			// Version1 mode posts to the gateway. The canned login answer carries seq 1 and a
			// result for rid 0 with ssid S1 and session abc.
			NetManager.Initialize(Gateway, NetMode.Version1);
			_server.Answer = hit => Answer("{\"status\":0,\"seq\":1,\"cmds\":[{\"rid\":0,\"status\":0,\"data\":{\"ssid\":\"S1\",\"session\":\"abc\",\"newbie\":0}}]}");
			LoginRequest login = LoginRequest.Login("player", "pw", "7", GamePlatform.Google);
			NetMaskData mask = new NetMaskData(NetMaskType.TYPE_2);
			Assert.True(FrameLoop.RunUntil(Awaited(NetManager.SendLoginRrequest(login, mask)), 5));
			// After this call, later posts carry ssid S1 and the cookie PHPSESSID=abc, as the
			// first test checks.
			NetManager.OnLoginSuccess(login.Result["ssid"].StringValue, login.Result["session"].StringValue);
			// Masks closing late, from this login or an earlier test, close before the test goes on.
			Assert.True(FrameLoop.RunUntil(() => _masks.Exists(m => m.EvtType == NetMaskEventType.CLOSE && m.Data == mask), 5));
			// The login's events are dropped so tests count only their own; _errors is not cleared
			// here.
			_connects.Clear();
			_masks.Clear();
			return login;
		}

		[Fact]
		public void AGameRequestGoesOutAndItsAnswerComesBack()
		{
			LoginRequest login = LogIn();
			_server.Answer = hit => Answer("{\"status\":0,\"seq\":2,\"cmds\":[{\"rid\":5,\"status\":0,\"data\":{\"score\":3}}]}");
			TeamRequest request = new TeamRequest(5, "Tigers");

			Assert.True(FrameLoop.RunUntil(Awaited(NetManager.Send(request)), 5));

			Assert.Equal(0, login.Status);
			// Hits[0] is the login post: the platform is sent as 1 for Google, the ssid is still
			// empty and seq starts at 1.
			Json loginPost = Json.Parse(_server.Hits[0].Form("cmd"));
			Assert.Equal("{\"cmds\":[{\"rid\":0,\"data\":[\"login\",[\"player\",\"pw\",\"7\",1]]}],\"ssid\":\"\",\"seq\":1}", loginPost.ToString());
			LocalServer.Hit post = _server.Hits[1];
			Assert.Equal("POST", post.Method);
			Assert.Equal("/includes/tools/mobile_gateway.php", post.Url);
			Assert.Equal("PHPSESSID=abc", post.Cookie);
			// The game post carries the session's ssid and seq 2, one past the login.
			Assert.Equal("{\"cmds\":[{\"rid\":5,\"data\":{\"Team\":\"Tigers\"}}],\"ssid\":\"S1\",\"seq\":2}", Json.Parse(post.Form("cmd")).ToString());
			Assert.Equal(0, request.Status);
			Assert.Equal(3, request.Result["score"].IntValue);
			Assert.Empty(_errors);
		}

		[Fact]
		public void NetDebugControlAnswersFromEachRequestsDebugData()
		{
			// Debug mode answers from GetDebugData without any HTTP traffic, so no login is needed
			// and the server sees no hits.
			NetManager.Initialize(Gateway, NetMode.Debug);
			TeamRequest first = new TeamRequest(5, "Tigers");
			TeamRequest second = new TeamRequest(6, "Bears");

			Func<bool> firstDone = Awaited(NetManager.Send(first));
			Func<bool> secondDone = Awaited(NetManager.Send(second));
			Assert.True(FrameLoop.RunUntil(() => firstDone() && secondDone(), 5));

			Assert.Equal("Tigers", first.Result["team"].StringValue);
			Assert.Equal(6, second.Result["rid"].IntValue);
			Assert.Empty(_server.Hits);
		}

		[Fact]
		public void OneBatchGoesInOnePostAndEachCommandStatusReachesItsOwnRequest()
		{
			LogIn();
			// The answer lists rid 6 before rid 5, so each result reaches its request by rid, not
			// by position.
			_server.Answer = hit => Answer("{\"status\":0,\"seq\":2,\"cmds\":["
				+ "{\"rid\":6,\"status\":7,\"data\":{\"why\":\"full\"},\"sys\":{\"level\":4}},"
				+ "{\"rid\":5,\"status\":0,\"data\":{\"score\":3}}]}");
			TeamRequest ok = new TeamRequest(5, "Tigers");
			TeamRequest refused = new TeamRequest(6, "Bears");
			NetMaskData mask = new NetMaskData(NetMaskType.TYPE_1);

			Func<bool> okDone = Awaited(NetManager.Send(ok, mask));
			// A NONE mask raises no mask events. The TYPE_1 mask gives exactly one OPEN and one
			// CLOSE, and the CLOSE can come after both routines end, which is why the wait also
			// counts masks.
			Func<bool> refusedDone = Awaited(NetManager.Send(refused, new NetMaskData(NetMaskType.NONE)));
			Assert.True(FrameLoop.RunUntil(() => okDone() && refusedDone() && _masks.Count == 2, 5));

			// Two hits: the login, and a single post carrying both commands.
			Assert.Equal(2, _server.Hits.Count);
			Assert.Equal(2, Json.Parse(_server.Hits[1].Form("cmd"))["cmds"].Count);
			Assert.Equal(0, ok.Status);
			Assert.Equal(3, ok.Result["score"].IntValue);
			Assert.Equal(7, refused.Status);
			Assert.Equal("full", refused.Result["why"].StringValue);
			// A non-zero command status raises one CMD_STATUS error with the rid and status as
			// parameters, and only the successful command raises RECVREQUEST_ONE.
			NetConnectErrorEvent error = Assert.Single(_errors);
			Assert.Equal(NetConnectErrorType.ERROR_TYPE_CMD_STATUS, error.ErrType);
			Assert.Equal(new object[] { 6, 7 }, error.Param);
			NetConnectEvent received = Assert.Single(_connects, e => e.EvtType == NetConnectType.EVENT_TYPE_RECVREQUEST_ONE);
			Assert.Equal(new object[] { 5 }, received.Param);
			// The sys object of a command result goes to the Json callbacks.
			Assert.Equal(4, Assert.Single(_systems)["level"].IntValue);
			Assert.Equal(new[] { NetMaskEventType.OPEN, NetMaskEventType.CLOSE }, _masks.ConvertAll(m => m.EvtType));
			Assert.All(_masks, m => Assert.Same(mask, m.Data));
		}

		/// <summary>
		/// A missing top-level status gives NO_STATUS, status 3 gives REQUEST_STATUS with 3 as its
		/// parameter, and a body that is not JSON gives RESULT_JSON_DECODE. Each case raises one
		/// error for the batch, not one per request, and no request gets a result.
		/// </summary>
		[Theory]
		[InlineData("{\"seq\":2,\"cmds\":[{\"rid\":5,\"status\":0,\"data\":1},{\"rid\":6,\"status\":0,\"data\":2}]}", NetConnectErrorType.ERROR_TYPE_NO_STATUS)]
		[InlineData("{\"status\":3,\"seq\":2,\"cmds\":[{\"rid\":5,\"status\":0,\"data\":1},{\"rid\":6,\"status\":0,\"data\":2}]}", NetConnectErrorType.ERROR_TYPE_REQUEST_STATUS)]
		[InlineData("<html>gateway down</html>", NetConnectErrorType.ERROR_TYPE_RESULT_JSON_DECODE)]
		public void AnAnswerWithoutAGoodTopLevelStatusFailsEveryQueuedRequest(string body, NetConnectErrorType expected)
		{
			LogIn();
			_server.Answer = hit => Answer(body);
			TeamRequest first = new TeamRequest(5, "Tigers");
			TeamRequest second = new TeamRequest(6, "Bears");

			Func<bool> firstDone = Awaited(NetManager.Send(first));
			Func<bool> secondDone = Awaited(NetManager.Send(second));
			Assert.True(FrameLoop.RunUntil(() => firstDone() && secondDone(), 5));

			Assert.Null(first.Result);
			Assert.Null(second.Result);
			Assert.Equal(expected, Assert.Single(_errors).ErrType);
			if (expected == NetConnectErrorType.ERROR_TYPE_REQUEST_STATUS)
			{
				Assert.Equal(new object[] { 3 }, _errors[0].Param);
			}
		}

		[Fact]
		public void ARequestLeftUnansweredFails()
		{
			LogIn();
			TeamRequest first = new TeamRequest(5, "Tigers");
			TeamRequest second = new TeamRequest(6, "Bears");

			// Fewer results than requests: the whole batch fails, the answered request too.
			_server.Answer = hit => Answer("{\"status\":0,\"seq\":2,\"cmds\":[{\"rid\":5,\"status\":0,\"data\":1}]}");
			Func<bool> firstDone = Awaited(NetManager.Send(first));
			Func<bool> secondDone = Awaited(NetManager.Send(second));
			Assert.True(FrameLoop.RunUntil(() => firstDone() && secondDone(), 5));
			Assert.Null(first.Result);
			Assert.Null(second.Result);

			// A result for a rid not asked for is passed over; the request it leaves out fails.
			_server.Answer = hit => Answer("{\"status\":0,\"seq\":3,\"cmds\":[{\"rid\":9,\"status\":0,\"data\":9},{\"rid\":5,\"status\":0,\"data\":1}]}");
			firstDone = Awaited(NetManager.Send(first));
			secondDone = Awaited(NetManager.Send(second));
			Assert.True(FrameLoop.RunUntil(() => firstDone() && secondDone(), 5));
			Assert.Equal(1, first.Result.IntValue);
			Assert.Null(second.Result);
			// Hits[0] is the login and Hits[1] the failed batch, so the second batch is Hits[2]
			// and carries seq 3.
			Assert.Equal(3, Json.Parse(_server.Hits[2].Form("cmd"))["seq"].IntValue);
		}

		[Fact]
		public void AFailedPostFailsItsBatchAndTheNextBatchStillGoesOut()
		{
			LogIn();
			_server.Answer = hit => LocalServer.Reply(500, "");
			TeamRequest request = new TeamRequest(5, "Tigers");

			Assert.True(FrameLoop.RunUntil(Awaited(NetManager.Send(request)), 10));

			Assert.Null(request.Result);
			// The login plus three posts of the same batch: a failed post is sent again until
			// three attempts have failed, and then a single REQUEST_TIMEOUT event is raised.
			Assert.Equal(1 + 3, _server.Hits.Count);
			Assert.Single(_connects, e => e.EvtType == NetConnectType.EVENT_TYPE_REQUEST_TIMEOUT);

			// The same request can be sent again after its batch failed, and its new batch is
			// answered normally.
			_server.Answer = hit => Answer("{\"status\":0,\"seq\":5,\"cmds\":[{\"rid\":5,\"status\":0,\"data\":1}]}");
			Assert.True(FrameLoop.RunUntil(Awaited(NetManager.Send(request)), 5));
			Assert.Equal(1, request.Result.IntValue);
		}

		[Fact]
		public void ABatchWaitsUntilThePostInFlightIsAnswered()
		{
			LogIn();
			ManualResetEventSlim release = new ManualResetEventSlim(false);
			// Runs on the server thread. The post for rid 5 is held until release is set or 5000
			// ms pass, which keeps it in flight. These answers carry no seq.
			_server.Answer = hit =>
			{
				int rid = Json.Parse(hit.Form("cmd"))["cmds"][0]["rid"].IntValue;
				if (rid == 5)
				{
					release.Wait(5000);
				}
				return Answer("{\"status\":0,\"cmds\":[{\"rid\":" + rid + ",\"status\":0,\"data\":" + rid + "}]}");
			};
			TeamRequest first = new TeamRequest(5, "Tigers");
			TeamRequest second = new TeamRequest(6, "Bears");

			Func<bool> firstDone = Awaited(NetManager.Send(first));
			// Two hits means the login and the held post for rid 5.
			Assert.True(FrameLoop.RunUntil(() => _server.Hits.Count == 2, 5));
			Func<bool> secondDone = Awaited(NetManager.Send(second));
			// Pumps frames for a short while. The third post must not arrive while the first is
			// unanswered, so this wait's result is not asserted.
			FrameLoop.RunUntil(() => _server.Hits.Count > 2, 0.3f);
			Assert.Equal(2, _server.Hits.Count);

			release.Set();
			Assert.True(FrameLoop.RunUntil(() => firstDone() && secondDone(), 5));
			Assert.Equal(5, first.Result.IntValue);
			Assert.Equal(6, second.Result.IntValue);
			// Once released, the waiting batch goes out as its own post with seq 3.
			Assert.Equal(3, Json.Parse(_server.Hits[2].Form("cmd"))["seq"].IntValue);
		}

		[Fact]
		public void NetManagerRefusesWhatTheConnectionStateForbids()
		{
			NetManager.Initialize(Gateway, NetMode.Version1);
			// Before any login, Send refuses and returns null.
			Assert.Null(NetManager.Send(new TeamRequest(5, "Tigers")));

			LoginRequest login = LogIn();
			// A second login while logged in is refused as well.
			Assert.Null(NetManager.SendLoginRrequest(login, new NetMaskData(NetMaskType.TYPE_2)));

			_server.Answer = hit => Answer("{\"status\":0,\"cmds\":[{\"rid\":5,\"status\":0,\"data\":1}]}");
			TeamRequest request = new TeamRequest(5, "Tigers");
			Func<bool> done = Awaited(NetManager.Send(request));
			// Another request with rid 5, sent while the first is waiting, is refused and never
			// added to the batch, which holds one command.
			Assert.Null(NetManager.Send(new TeamRequest(5, "Again")));
			Assert.True(FrameLoop.RunUntil(done, 5));
			Assert.Single(Json.Parse(_server.Hits[1].Form("cmd"))["cmds"]);

			// After Logout, sending is refused again and a DISCONNECT event is raised.
			NetManager.Logout();
			Assert.Null(NetManager.Send(request));
			Assert.Contains(_connects, e => e.EvtType == NetConnectType.EVENT_TYPE_DISCONNECT);
		}
	}
}
