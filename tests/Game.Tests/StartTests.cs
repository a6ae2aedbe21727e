/*
 * Drives the game from its first scene through login, team creation, the main menu and chat. A
 * LocalServer plays both the patch server and the mobile gateway, and a ChatPeer plays the chat
 * server. The gateway's replies come from _answers, keyed by rid and filled per test with
 * AnswerWith, and Commands reads back what was sent from the server's hit log. So a test sets its
 * replies first, then asserts on the order and payload of requests. Every message ID maps to one
 * Window prefab, so each message the game opens lands in Window.Opened. Dispose undoes the net,
 * chat, preference and scene state a test leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Common.Data;
using Common.Settings;
using Common.Settings.Tables;
using Engine.IAP;
using Engine.Loader;
using Engine.Message;
using Engine.Net;
using Engine.RPCManager;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Routines;

namespace Game.Tests
{
	/// <summary>
	/// The game started as the start example starts it: the first scene's Canvas and its root
	/// object with GoogleAnalyticsV3 and MainControl. The game server and the chat server are on
	/// this machine; a message window is whatever message the game opens.
	/// </summary>
	public class StartTests : IDisposable
	{
		/// <summary>
		/// Matches the id in the served server list and the saved Server preference.
		/// </summary>
		private const int SERVER_ID = 3;
		/// <summary>
		/// The key of the answer to the login command that creates an account (rid 0 too).
		/// </summary>
		private const int CREATE = -1;
		/// <summary>
		/// The one path answered as the gateway; every other URL is treated as a patch file.
		/// </summary>
		private const string GATEWAY = "/includes/tools/mobile_gateway.php";

		private readonly LocalServer _server = new LocalServer();
		private readonly GameObject _window = new GameObject("Window");
		private readonly List<GameObject> _objects = new List<GameObject>();
		/// <summary>
		/// Read in Answer and written in AnswerWith, both under a lock on this dictionary.
		/// </summary>
		private readonly Dictionary<int, string> _answers = new Dictionary<int, string>();
		private ChatPeer _chat;
		private GameObject _root;
		private MainControl _main;

		public StartTests()
		{
			// Opened is static, so messages from earlier tests are dropped first.
			Window.Opened.Clear();
			_window.AddComponent<Window>();
			foreach (MID id in Enum.GetValues(typeof(MID)))
			{
				// Every message ID resolves to the same Window prefab, so any message the game
				// opens becomes a Window.
				Resources.Place("Message/Prefab/" + id, _window);
			}
			LoaderManager.IsLocation = false;
			_server.Answer = Answer;
		}

		public void Dispose()
		{
			if (_main != null)
			{
				// MainControl lives as long as the game and never leaves the net events; this
				// test's one is taken off them so later tests' errors don't reach it.
				NetBaseEvent<NetConnectEvent>.RemoveCallback(Handler<NetConnectEvent>("OnNetConnectEvent"));
				NetBaseEvent<NetConnectErrorEvent>.RemoveCallback(Handler<NetConnectErrorEvent>("OnNetConnectErrorEvent"));
				NetBaseEvent<Json>.RemoveCallback(Handler<Json>("OnNetSystemEvent"));
			}
			// Drops the chat connection and its handlers so a later test's chat events don't reach
			// this test's callbacks.
			RPCManager.Disconnect();
			RPCManager.OnConnectEvent = null;
			RPCManager.OnDisconnectEvent = null;
			// Logs out only when a login actually connected.
			if (NetManager.IsConnectToServer())
			{
				NetManager.Logout();
			}
			if (_chat != null)
			{
				_chat.Dispose();
			}
			foreach (MID id in Enum.GetValues(typeof(MID)))
			{
				Resources.Place("Message/Prefab/" + id, null);
			}
			// Removes the preferences that login and ServeServerList save.
			PlayerPrefs.DeleteKey(PlayerPrefsName.Server);
			PlayerPrefs.DeleteKey(PlayerPrefsName.LoginPlatform);
			PlayerPrefs.DeleteKey(PlayerPrefsName.Account);
			PlayerPrefs.DeleteKey(PlayerPrefsName.Password);
			_objects.ForEach(UnityEngine.Object.DestroyImmediate);
			UnityEngine.Object.DestroyImmediate(_window);
			_server.Dispose();
		}

		/// <summary>
		/// Binds the named method to this test's MainControl. A delegate with the same target and
		/// method compares equal to the one MainControl registered, so RemoveCallback can find it.
		/// </summary>
		private Action<T> Handler<T>(string method)
		{
			return (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), _main, method);
		}

		#region The scene

		private GameObject Add(GameObject obj)
		{
			_objects.Add(obj);
			return obj;
		}

		/// <summary>
		/// Loads the first scene as the start example does: the Canvas, then the root object,
		/// whose fields are set before it wakes.
		/// </summary>
		private void StartGame()
		{
			Add(new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)));
			_root = Add(new GameObject("MainControl"));
			_main = MainControlOn(_root);
			_main.FPS.SetActive(false);
			_main.LoadPage.gameObject.SetActive(false);
			_root.SetActive(true);
		}

		#endregion

		#region Settings

		/// <summary>
		/// The server list and the login text are downloaded only from the game's own fixed
		/// addresses; the tests hand SBSettings what that download would give.
		/// </summary>
		private static void Hand(string table, TableRowBase rows)
		{
			// GetProperty finds public properties only; a name that matches none gives null and
			// SetValue then throws.
			typeof(SBSettings).GetProperty(table).SetValue(null, rows);
		}

		/// <summary>
		/// One server, on this machine, chosen on the login screen.
		/// </summary>
		private void ServeServerList(int chatPort)
		{
			ServerListTable servers = new ServerListTable();
			// The server address loses its trailing slash so the gateway path can be appended to
			// it, as LogIn does; the patch address keeps its slash.
			servers.SetData(Rows("{'" + SERVER_ID + "':{'id':" + SERVER_ID + ",'title':'Local','server':'" + _server.Url.TrimEnd('/')
				+ "','patch':'" + _server.Url + "patch/','caht_ip':'127.0.0.1','chat_port':" + chatPort + "}}"));
			Hand("ServerList", servers);
			// Makes SERVER_ID the chosen server.
			PlayerPrefs.SetInt(PlayerPrefsName.Server, SERVER_ID);
		}

		/// <summary>
		/// The constants a player's data and the settings panel read.
		/// </summary>
		private static void SetConstants()
		{
			SBSettings.Const.SetData(Rows("{'19':{'id':19,'value':600},'20':{'id':20,'value':300},'132':{'id':132,'value':900},"
				+ "'4202':{'id':4202,'value':10},'6050':{'id':6050,'value':50},'6051':{'id':6051,'value':60}}"));
		}

		/// <summary>
		/// The user data the gateway returns for rid 56, which the chat tests also load directly;
		/// nickname and level are what the assertions check.
		/// </summary>
		private const string AMY = "{\"id\":\"u7\",\"nickname\":\"Amy\",\"sex\":1,\"assistant\":2,\"captain\":0,\"logo\":5,"
			+ "\"level\":12,\"login_day\":3,\"newbie_state\":[],\"corps_id\":0}";

		#endregion

		#region The game server

		/// <summary>
		/// The gateway answers each command with its rid's entry in _answers ("status,data"), or
		/// refuses it with status 11 and no data; the patch server holds an empty settings list,
		/// and every other file it is asked for is empty.
		/// </summary>
		private KeyValuePair<int, string> Answer(LocalServer.Hit hit)
		{
			// Any settings list request, with or without a query, gets an empty list.
			if (hit.Url.StartsWith("/patch/gamesettings.txt"))
			{
				return LocalServer.Reply(200, "{\"preload\":{\"en\":{},\"prefabs\":{}}}");
			}
			if (hit.Url != GATEWAY)
			{
				return LocalServer.Reply(200, "");
			}
			// One request carries a whole batch of commands as JSON in the cmd form field.
			Json post = Json.Parse(hit.Form("cmd"));
			List<string> cmds = new List<string>();
			foreach (Json cmd in post["cmds"])
			{
				int rid = cmd["rid"].IntValue;
				string answer;
				lock (_answers)
				{
					if (!_answers.TryGetValue(rid, out answer))
					{
						// An unanswered rid gets status 11 and no data.
						answer = "11";
					}
					// Lets one rid answer an account creation and a login differently.
					if (rid == 0 && cmd["data"][0].StringValue == "create" && _answers.ContainsKey(CREATE))
					{
						answer = _answers[CREATE];
					}
				}
				// Splits at the first comma only, so commas inside the JSON data stay in it.
				string[] parts = answer.Split(new[] { ',' }, 2);
				// E.g. rid 150 with "17,{}" gives {"rid":150,"status":17,"data":{}}; a bare "11"
				// leaves data out.
				cmds.Add("{\"rid\":" + rid + ",\"status\":" + parts[0] + (parts.Length > 1 ? ",\"data\":" + parts[1] : "") + "}");
			}
			// Echoes the request's seq with overall status 0.
			return LocalServer.Reply(200, "{\"status\":0,\"seq\":" + post["seq"].IntValue + ",\"cmds\":[" + string.Join(",", cmds) + "]}");
		}

		private void AnswerWith(int rid, string statusAndData)
		{
			lock (_answers)
			{
				_answers[rid] = statusAndData;
			}
		}

		/// <summary>
		/// The commands the gateway was sent, in order.
		/// </summary>
		private List<Json> Commands()
		{
			// Flattens each gateway hit's batch in hit order, so indexes count across batches:
			// after LogIn, index 0 is its login and index 1 the next command.
			List<Json> commands = new List<Json>();
			foreach (LocalServer.Hit hit in _server.Hits)
			{
				if (hit.Url == GATEWAY)
				{
					foreach (Json cmd in Json.Parse(hit.Form("cmd"))["cmds"])
					{
						commands.Add(cmd);
					}
				}
			}
			return commands;
		}

		/// <summary>
		/// Logged in to the game server with a session, as the login screen leaves it.
		/// </summary>
		private void LogIn()
		{
			// The gateway address is the server root plus GATEWAY, the path Answer checks.
			NetManager.Initialize(_server.Url.TrimEnd('/') + GATEWAY, NetMode.Version1);
			AnswerWith(0, "0,{\"ssid\":\"S1\",\"session\":\"abc\",\"newbie\":1}");
			LoginRequest login = LoginRequest.Login("g42", "pw", Config.Version, Config.Platform);
			bool done = false;
			// Then runs the callback once the send finishes, and the frames are driven until it
			// has, up to a limit of 5.
			CoroutineEx.StartCoroutine(Then(Wait(NetManager.SendLoginRrequest(login, new NetMaskData(NetMaskType.NONE))), () => done = true));
			Assert.True(FrameLoop.RunUntil(() => done, 5));
			// Stores the returned ssid and session.
			NetManager.OnLoginSuccess(login.Result["ssid"].StringValue, login.Result["session"].StringValue);
		}

		/// <summary>
		/// The login screen as the Login scene holds it, once the shared canvas exists; it is not
		/// started, so it does not fetch the server list from the game's fixed address, and the
		/// patch files it asks for come from this machine.
		/// </summary>
		private LoginController LoginScreen()
		{
			Application.LoadLevel("Login");
			// Set after the scene load so the patch files the screen asks for come from this
			// server.
			LoaderManager.Initialize(_server.Url + "patch/");
			Add(new GameObject("MainCanvas"));
			GameObject screen = Add(new GameObject("LoginController"));
			screen.SetActive(false);
			// Added while the object is inactive, so Unity runs neither Awake nor Start; the tests
			// call its login methods directly.
			return screen.AddComponent<LoginController>();
		}

		#endregion

		#region The chat server

		private void OpenChat()
		{
			_chat = new ChatPeer();
		}

		private int ChatPort
		{
			// The port the ChatPeer listens on, handed out in the server list; valid only after
			// OpenChat.
			get { return _chat.Port; }
		}

		private void AcceptChat()
		{
			// Takes the game's connection, then waits up to 5 for RPCManager to report it.
			_chat.Accept();
			Assert.True(FrameLoop.RunUntil(() => RPCManager.IsConnected, 5));
		}

		#endregion

		#region Start

		[Fact]
		public void MainControlsAwakeSetsUpEveryManagerBeforeTheFirstFrame()
		{
			// Kept to check that the new UserData is another instance.
			UserData before = Datas.UserData;
			// Empty maps, so the MarketController path asserted below has to come from
			// MainControl's setup.
			StageManager.Initialize(new Dictionary<SID, string>(), new Dictionary<SID, string>(), "Canvas", SID.NONE);
			// Before the game starts, the debug payment is busy paying.
			Routines.ForgetPayments();
			// Debug payment: a product list request and a purchase are under way before the game
			// starts.
			IAPManager.Initialize(true);
			IAPManager.GetProductList(new RequestProduct("gold_100"));
			IAPManager.Purchase(new RequestTransaction("gold_100"));

			StartGame();

			Assert.Same(_main, MainControl.Instance);
			Assert.NotNull(Datas.UserData);
			Assert.NotSame(before, Datas.UserData);
			Assert.NotNull(Datas.LoginData);
			Assert.NotNull(Datas.PlayerData);
			Assert.NotNull(SBSettings.Store);
			Assert.Equal("Market/Prefab/Stage/MarketController", StageManager.GetCompletePath(SID.MarketController));
			Assert.Equal(Config.Version, _root.GetComponent<GoogleAnalyticsV3>().bundleVersion);

			MessageManager.YesMessage("Welcome");
			// The message is instantiated under the root, and its first content item holds the
			// text.
			Assert.Equal("Welcome", Assert.Single(_root.transform.GetComponentsInChildren<Window>()).Data.Content[0]);

			RequestTransaction purchase = new RequestTransaction("gold_100");
			Assert.NotNull(IAPManager.Purchase(purchase));
			// Waits until the purchase either fails or gets a transaction; the test expects
			// failure.
			Assert.True(FrameLoop.RunUntil(() => !purchase.IsSucceed || purchase.TransactionStruct != null, 5));
			Assert.False(purchase.IsSucceed);
		}

		[Fact]
		public void TheLoginStageAsksForTheServerSettingsAndSaysSoWhenTheyCannotBeHad()
		{
			// SettingsUrl is static, so it is put back in finally.
			string settings = Config.SettingsUrl;
			Config.SettingsUrl = _server.Url + "settings/";
			// Every request fails, the settings files included.
			_server.Answer = hit => LocalServer.Reply(404, "");
			StartGame();
			GameObject mainCanvas = Add(new GameObject("MainCanvasPrefab"));
			NetLoadMaskObj mask = mainCanvas.AddComponent<NetLoadMaskObj>();
			mask.AlphaMask = Child(mainCanvas, "AlphaMask");
			mask.BallMask = Child(mainCanvas, "BallMask");
			// The login screen sits under the Canvas that StartGame made.
			GameObject screen = Child(GameObject.Find("Canvas"), "LoginController");
			// Inactive before the component is added, so the fields are wired before its Awake
			// runs at SetActive(true).
			screen.SetActive(false);
			LoginController login = screen.AddComponent<LoginController>();
			login.MainCanvas = mainCanvas;
			login.VersionNumber = Child(screen, "VersionNumber").AddComponent<Text>();
			login.EnterServerMenu = Child(screen, "EnterServerMenu");
			try
			{
				screen.SetActive(true);
				// Registers the MainCanvas found after activation so Dispose destroys it.
				Add(GameObject.Find("MainCanvas"));
				FrameLoop.Step();

				Assert.Same(login, StageManager.GetStage(SID.LoginController));
				Assert.Equal("v" + Config.Version, login.VersionNumber.text);
				// The ball mask shows while the settings are fetched and is off again once the
				// error window opens.
				Assert.True(NetLoadMaskObj.Instance.BallMask.activeSelf);
				Assert.True(FrameLoop.RunUntil(() => Window.Opened.Count == 1, 10));
			}
			finally
			{
				Config.SettingsUrl = settings;
			}

			Assert.Equal("無法取得伺服器設定", Window.Opened[0].Content[0]);
			Assert.False(NetLoadMaskObj.Instance.BallMask.activeSelf);
			// Both files were asked for with the .en suffix.
			Assert.Contains(_server.Hits, h => h.Url == "/settings/version_position.en");
			Assert.Contains(_server.Hits, h => h.Url == "/settings/server_list.en");
		}

		[Fact]
		public void MainControlTellsThePlayerWhyTheServerLetGoAndFollowsItsActivityNews()
		{
			StartGame();
			LogIn();

			// Event 76 with a nonzero value sets ActivityReward and 76 with 0 clears it; event 12
			// rides in the same batch.
			NetBaseEvent<Json>.DispatchEvent(Json.Parse("{\"_event_\":[[12,1],[76,2]]}"));
			Assert.True(_main.ActivityReward.Value);
			NetBaseEvent<Json>.DispatchEvent(Json.Parse("{\"_event_\":[[76,0]]}"));
			Assert.False(_main.ActivityReward.Value);

			// Overall status 3 with no commands; a window with a fixed text is expected for it.
			_server.Answer = hit => LocalServer.Reply(200, "{\"status\":3,\"seq\":2,\"cmds\":[]}");
			bool done = false;
			CoroutineEx.StartCoroutine(Then(Wait(NetManager.Send(new RID56Request())), () => done = true));
			Assert.True(FrameLoop.RunUntil(() => done, 5));

			Assert.Equal(new object[] { "重覆登入" }, Window.Opened[0].Content);
		}

		#endregion

		#region Login

		[Fact]
		public void AGuestIsGivenAnAccountAndLogsInWithTheMd5OfItsPassword()
		{
			StartGame();
			ServeServerList(1);
			StringTable text = new StringTable();
			text.SetData(Rows("{'1':{'id':1,'msg':'Play as a guest?'}}"));
			Hand("LoginString", text);
			// With no stored account, OnLogin asks about guest play with LoginString row 1.
			Datas.LoginData.ClearAccount();
			// Creation returns account g42 with password secret, and the login after it is refused
			// with 11.
			AnswerWith(CREATE, "0,[\"g42\",\"secret\"]");
			AnswerWith(0, "11");

			LoginScreen().OnLogin();
			MessageData ask = Assert.Single(Window.Opened);
			Assert.Equal(MID.MessageConfirmYesNo, ask.ID);
			Assert.Equal("Play as a guest?", ask.Content[0]);
			ask.RunCallback(MessageEventType.ENTER);
			MessageManager.ClearMessage();

			Assert.True(FrameLoop.RunUntil(() => Window.Opened.Count == 2, 5));
			List<Json> commands = Commands();
			Assert.Equal(2, commands.Count);
			// The login sends the new account, a hex digest in place of the password, the game
			// version and 1.
			Assert.Equal("[\"create\",[1,0,\"\"]]", commands[0]["data"].ToString());
			Assert.Equal("[\"login\",[\"g42\",\"5ebe2294ecd0e0f08eab7690d2a6ee69\",\"" + Config.Version + "\",1]]", commands[1]["data"].ToString());
			Assert.Equal("g42", Datas.LoginData.Account);
			Assert.Equal("secret", Datas.LoginData.Password);
			Assert.Equal(LoginPlatform.Guest, Datas.LoginData.LoginPlatform);
			Assert.Equal(MID.MessageYes, Window.Opened[1].ID);
			// The refusal opens a yes-only window with the failure text.
			Assert.Equal("登入失敗", Window.Opened[1].Content[0]);
		}

		/// <summary>
		/// Status 12 asks yes or no; any other refusal shows its status code; success with an empty
		/// ssid still fails.
		/// </summary>
		[Theory]
		[InlineData("12", MID.MessageYesNo, "版本已更新，請前往下載最新版本。\n按下確定直接跳轉到商店下載")]
		[InlineData("7", MID.MessageYes, "登入失敗 : 7")]
		[InlineData("0,{\"ssid\":\"\",\"session\":\"abc\",\"newbie\":1}", MID.MessageYes, "登入失敗")]
		public void AStoredAccountLogsInDirectlyAndARefusedLoginSaysWhy(string answer, MID window, string text)
		{
			StartGame();
			ServeServerList(1);
			Datas.LoginData.SetLoginData(LoginPlatform.Guest, "g42", "secret");
			AnswerWith(0, answer);

			// Skips the guest question and sends one login.
			LoginScreen().OnDirectLogin();

			Assert.True(FrameLoop.RunUntil(() => Window.Opened.Count == 1, 5));
			Assert.Equal("login", Assert.Single(Commands())["data"][0].StringValue);
			Assert.Equal(window, Window.Opened[0].ID);
			Assert.Equal(text, Window.Opened[0].Content[0]);
			// None of the three cases leaves a connection.
			Assert.False(NetManager.IsConnectToServer());
		}

		[Fact]
		public void ALoginWithASessionLoadsTheGameDataIntoDatasAndOpensTheMainMenu()
		{
			StartGame();
			OpenChat();
			// ChatPort reads _chat, so OpenChat comes first.
			ServeServerList(ChatPort);
			SetConstants();
			SBSettings.Sound.SetData(Rows("{'2':{'id':2,'path':'bgm/campus'},'3':{'id':3,'path':'bgm/battle'},"
				+ "'4':{'id':4,'path':'bgm/two'},'5':{'id':5,'path':'bgm/three'}}"));
			Datas.LoginData.SetLoginData(LoginPlatform.Guest, "g42", "secret");
			AnswerWith(0, "0,{\"ssid\":\"S1\",\"session\":\"abc\",\"newbie\":1}");
			AnswerWith(56, "0," + AMY);

			LoginScreen().OnDirectLogin();

			Assert.True(FrameLoop.RunUntil(() => Application.loadedLevelName == "Main", 15));
			Assert.True(NetManager.IsConnectToServer());
			List<int> rids = Commands().ConvertAll(c => c["rid"].IntValue);
			// The first ten rids in order: the login, the user data, then the rest; later commands
			// are not checked.
			Assert.Equal(new[] { 0, 56, 10, 51, 190, 53, 57, 143, 391, 371 }, rids.GetRange(0, 10));
			Assert.Equal("Amy", Datas.UserData.NickName);
			Assert.Equal(12, Datas.UserData.Level);
			// After login, the settings list is fetched from the chosen server's patch path.
			Assert.True(_server.Hits.Exists(h => h.Url.StartsWith("/patch/gamesettings.txt")));
		}

		#endregion

		#region Team creation

		[Fact]
		public void TheTeamChoicesBecomeTheCreateRequest()
		{
			StartGame();
			LogIn();
			CreateController create = Add(new GameObject("CreateController")).AddComponent<CreateController>();
			// Status 17 refuses the creation, which should open one window.
			AnswerWith(150, "17,{}");

			// As the role, captain, adviser and logo pages leave them.
			create.SelectSexIndex = 1;
			create.PlayerNickName = "Tigers";
			create.SelectCaptainId = 3;
			create.SelectAdjutantId = 2;
			create.SelectTeamLogoId = 5;
			Run(create.CreatTeam());

			// Index 0 is LogIn's login, so the create request is index 1.
			Json sent = Commands()[1];
			Assert.Equal(150, sent["rid"].IntValue);
			Assert.Equal(1, sent["data"]["sex"].IntValue);
			Assert.Equal(3, sent["data"]["captain"].IntValue);
			Assert.Equal("Tigers", sent["data"]["nickname"].StringValue);
			Assert.Equal(2, sent["data"]["assistant"].IntValue);
			Assert.Equal(5, sent["data"]["logo"].IntValue);
			Assert.Equal("已有相同名稱", Assert.Single(Window.Opened).Content[0]);
		}

		[Fact]
		public void ATeamNameIsCheckedByTheServerAndARandomNameReplacesTheOneTyped()
		{
			StartGame();
			LogIn();
			CreateController create = Add(new GameObject("CreateController")).AddComponent<CreateController>();
			create.PlayerNickName = "Ti*gers";
			// 151 checks the name and refuses it with 13; 153 answers with a random name.
			AnswerWith(151, "13,{}");
			AnswerWith(153, "0,{\"name\":\"Bears\"}");

			Run(create.CheckNickName());
			Assert.Equal("含有不合法字元", Assert.Single(Window.Opened).Content[0]);
			// The typed name is sent unchanged for checking.
			Assert.Equal("Ti*gers", Commands()[1]["data"]["nickname"].StringValue);

			Run(create.GetRandomName());
			Assert.Equal("Bears", create.PlayerNickName);
		}

		[Fact]
		public void TheUntouchedNamePromptIsNotSentAsTheTeamName()
		{
			StartGame();
			LogIn();
			// Row 1200 is the prompt put into the name input; 16019 is the text expected when the
			// prompt is left as the name.
			SBSettings.String.SetData(Rows("{'1200':{'id':1200,'msg':'請輸入隊伍名稱'},'16019':{'id':16019,'msg':'Name is empty'},"
				+ "'7700':{'id':7700,'msg':'Hero'}}"));
			StageManager.BindStage(SID.CreateController, Add(new GameObject("CreateController")).AddComponent<CreateController>());
			GameObject input = Add(new GameObject("CreateNameInput"));
			input.AddComponent<InputField>();
			input.AddComponent<CreateInput>();
			Child(input, "PlayerName").AddComponent<Text>();
			// The name input prefab the role page creates.
			Resources.Place("Create/Prefab/CreateNameInput", input);
			GameObject page = Add(new GameObject("CreateSelectRole"));
			// Inactive until the manager shows it, so its fields are set first.
			page.SetActive(false);
			CreateSelectRole role = page.AddComponent<CreateSelectRole>();
			Child(page, "NameImg");
			role.UIName = page.AddComponent<Image>();
			role.NameSource = new Sprite[2];
			role.UIHistory = Child(page, "History").AddComponent<Text>();
			role.roles = new[] { Child(page, "Man").AddComponent<CreateRoleObj>(), Child(page, "Woman").AddComponent<CreateRoleObj>() };
			Array.ForEach(role.roles, r => r.animator = r.gameObject.AddComponent<Animator>());
			StageManager.BindStage(SID.CreateSelectRole, role);

			Run(StageManager.ShowStage(SID.CreateSelectRole));
			FrameLoop.Step();
			InputField name = page.GetComponentInChildren<InputField>();
			Assert.Equal("請輸入隊伍名稱", name.text);
			role.OnCheckNickName();
			// Runs frames so that any request would have gone out.
			FrameLoop.Run(0.2f);

			// Only LogIn's command: no name check reached the gateway.
			Assert.Equal(1, Commands().Count);
			Assert.Equal("Name is empty", Assert.Single(Window.Opened).Content[0]);
			Resources.Place("Create/Prefab/CreateNameInput", null);
		}

		#endregion

		#region Main menu and chat

		[Fact]
		public void TheChatLogsInWithThePlayersNicknameAndTheMainMenuChatsOnIt()
		{
			StartGame();
			OpenChat();
			ServeServerList(ChatPort);
			SetConstants();
			Datas.UserData.SetData(Json.Parse(AMY));

			// Connects to the chat host and port from the served server list.
			_main.RPCConnect();
			AcceptChat();
			Json login = _chat.NextCall();
			Assert.Equal("login", login["func"].StringValue);
			// The chat login sends the nickname from UserData.
			Assert.Equal("[\"Amy\"]", login["args"].ToString());

			// The main menu's scene, its war map left out.
			GameObject canvas = GameObject.Find("Canvas");
			GameObject menu = Child(canvas, "MainMenuController");
			Child(Child(menu, "ScrollBackground"), "content");
			MainMenuController controller = menu.AddComponent<MainMenuController>();
			// WarController is bound to a bare BaseStage in place of the war map.
			StageManager.BindStage(SID.WarController, Child(canvas, "WarController").AddComponent<BaseStage>());
			StageManager.BindStage(SID.MainMenuController);

			// Received chat lines go to the console, so it is captured and restored in finally.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				_chat.Push("{\"func\":\"chat\",\"args\":[1,\"bo\",\"hi\"]}");
				Assert.True(FrameLoop.RunUntil(() => log.ToString().Contains("頻道1 bo:hi"), 5));
			}
			finally
			{
				Console.SetOut(console);
			}

			controller.testChat();
			Json chat = _chat.NextCall();
			Assert.Equal("chat", chat["func"].StringValue);
			// testChat sends channel 1 with HIHI.
			Assert.Equal("[1,\"HIHI\"]", chat["args"].ToString());
		}

		[Fact]
		public void BroadcastsFromTheChatServerCrossTheMenuOneAtATimeInTheOrderTheyCame()
		{
			StartGame();
			OpenChat();
			ServeServerList(ChatPort);
			SetConstants();
			Datas.UserData.SetData(Json.Parse(AMY));
			// Rows the broadcast text is built from; the first message's expected text uses 5, 6
			// and 20.
			SBSettings.StringBroadcast.SetData(Rows("{'5':{'id':5,'msg':'red'},'6':{'id':6,'msg':'[System]'},'7':{'id':7,'msg':'<{1}>{2}'},"
				+ "'20':{'id':20,'msg':'Servers restart at {1}'}}"));
			_main.RPCConnect();
			AcceptChat();
			_chat.NextCall();

			GameObject banner = Add(new GameObject("Broadcast", typeof(RectTransform)));
			((RectTransform)banner.transform).sizeDelta = new Vector2(400, 40);
			Text text = Child(banner, "Text", typeof(RectTransform)).AddComponent<Text>();
			MainMovingBroadcastController broadcast = banner.AddComponent<MainMovingBroadcastController>();
			broadcast.BroadcastText = text;
			broadcast.BroadCastMask = banner.GetComponent<Mask>();
			// High speed so each message crosses the 400-wide banner within a few frames.
			broadcast.MovingSpeed = 3000;
			FrameLoop.Step();

			// A message from row 20 with "6:00" for {1}, then two plain texts.
			_chat.Push("{\"func\":\"sys_msg\",\"args\":[[3,20],[[1,\"6:00\"]]]}");
			_chat.Push("{\"func\":\"sys_msg\",\"args\":[[1,\"Welcome\"],[]]}");
			_chat.Push("{\"func\":\"sys_msg\",\"args\":[[1,\"Bye\"],[]]}");
			Assert.True(FrameLoop.RunUntil(() => text.text != null && text.text.Length > 0, 5));
			Assert.Equal("<red>[System]<red>Servers restart at 6:00", text.text);
			// A message starts at x 200, half the banner's 400 width.
			Assert.Equal(200f, text.transform.localPosition.x);

			// The next one starts only once the first has left the banner on the left.
			Assert.True(FrameLoop.RunUntil(() => !text.text.EndsWith("6:00"), 5));
			Assert.Equal("<red>[System]<red>Welcome", text.text);
			// The third follows the second in the same way.
			Assert.True(FrameLoop.RunUntil(() => text.text.EndsWith("Bye"), 5));
		}

		#endregion
	}
}
