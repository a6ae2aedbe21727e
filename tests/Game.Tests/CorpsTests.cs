using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Common.Data;
using Common.Players.Enums;
using Common.Settings;
using Cyrevio.UI;
using Engine.Datas;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Routines;

namespace Game.Tests
{
	/// <summary>
	/// The corps, PVP and rank list screens, run against a local game server: what they send,
	/// and what they make of the answers.
	/// </summary>
	public class CorpsTests : IDisposable
	{
		private const string ROOT = "CorpsTestsCanvas";
		private const string TOP = "Prefab/Stage/CorpsTop";
		private const string BROADCAST = "Prefab/Stage/BroadCastPanel";

		/// <summary>
		/// A notice window: it writes down the notice it shows and closes at once.
		/// </summary>
		private class NoticeWindow : BaseMessage
		{
			public static readonly List<string> Shown = new List<string>();

			protected override IEnumerator ShowMessage()
			{
				Shown.Add((string)Data.Content[0]);
				MessageManager.ClearMessage();
				yield break;
			}
		}

		private readonly LocalServer _server = new LocalServer();
		private readonly Dictionary<int, string> _replies = new Dictionary<int, string>();
		private readonly List<Json> _sent = new List<Json>();
		private readonly GameObject _root = new GameObject(ROOT);
		private readonly GameObject _notice = new GameObject("MessageYes");
		private readonly bool _quickBattle = SettingPanel.QuickBattle;
		/// <summary>
		/// The scene's canvas, for a test that needs it.
		/// </summary>
		private GameObject _canvas;

		public CorpsTests()
		{
			SBSettings.ExInitialize();
			SBSettings.CorpsDefinition.SetData(Definitions());
			SBSettings.CorpsLevel.SetData(Rows("{'1':{'level':1,'cost':500,'memberLimit':10,'member1':1,'member2':1,'member3':1,'member4':2},"
				+ "'2':{'level':2,'cost':2000,'memberLimit':15,'member1':1,'member2':1,'member3':2,'member4':3},"
				+ "'3':{'level':3,'cost':3000,'memberLimit':20,'member1':1,'member2':2,'member3':3,'member4':4}}"));
			SBSettings.CorpsAuthority.SetData(Rows("{"
				+ "'1':{'power':100,'nameId':3001,'canPost':1,'canPostPrivate':1,'canUpgrade':1,'canApply':1,'canAppointedCommander':0,'canAppoint':90,'canFire':90},"
				+ "'2':{'power':80,'nameId':3002,'canPost':1,'canPostPrivate':1,'canUpgrade':1,'canApply':1,'canAppointedCommander':1,'canAppoint':50,'canFire':50},"
				+ "'3':{'power':50,'nameId':3003,'canApply':1,'canAppointedCommander':1,'canAppoint':0,'canFire':10},"
				+ "'4':{'power':30,'nameId':3004,'canAppoint':0,'canFire':0},"
				+ "'6':{'power':0,'nameId':3006,'canAppoint':0,'canFire':0}}"));
			// The user's refill intervals, and the action points an attack from the rank list costs.
			SBSettings.Const.SetData(Rows("{'19':{'id':19,'value':600},'20':{'id':20,'value':300},'132':{'id':132,'value':900},"
				+ "'6050':{'id':6050,'value':5},'6051':{'id':6051,'value':1200},'3200':{'id':3200,'value':5}}"));
			// The most action points a level 12 player holds.
			SBSettings.Level.SetData(Rows("{'26':{'id':26,'level_12':60}}"));
			SBSettings.Basic.SetData(Rows("{'2':{'id':2,'cn_name':'coins'}}"));
			SBSettings.Players.SetData(Rows("{'2':{'id':2,'camp':2,'type':1,'star':3,'quality':2,'release':1,'pic_index':'p2','pic_ver':1}}"));
			SBResource.ExInitialize();
			DatasManager.Initialize();
			Datas.ExInitialize();
			Datas.UserData.SetData(Json.Parse("{\"id\":\"me\",\"nickname\":\"Tigers\",\"sex\":1,\"assistant\":30,\"captain\":2,\"logo\":4,\"level\":12,\"login_day\":3,\"newbie_state\":{\"12\":1,\"14\":1},\"corps_id\":0}"));

			NoticeWindow.Shown.Clear();
			_notice.AddComponent<NoticeWindow>();
			Resources.Place("Message/Prefab/MessageYes", _notice);
			MessageManager.Initialize(_root);
			StageManager.Initialize(new Dictionary<SID, string> { { SID.CorpsTop, "Prefab/Stage" } }, new Dictionary<SID, string>(), ROOT, SID.MainMenuController);
			// Quick results: a fight opens only its result panel, a stage these tests leave out,
			// and not the battle scene.
			SettingPanel.QuickBattle = true;
			NetLoadMaskObj masks = Add<NetLoadMaskObj>();
			masks.AlphaMask = new GameObject("AlphaMask");
			masks.AlphaMask.AddComponent<Image>();
			masks.AlphaMask.transform.SetParent(masks.transform, false);
			masks.BallMask = new GameObject("BallMask");
			masks.BallMask.transform.SetParent(masks.transform, false);

			// Logs in, as LoginController does.
			_server.Answer = Answer;
			NetManager.Initialize(_server.Url + "includes/tools/mobile_gateway.php", NetMode.Version1);
			Reply(0, 0, "{\"ssid\":\"S1\",\"session\":\"abc\",\"newbie\":0}");
			Run(Wait(NetManager.SendLoginRrequest(LoginRequest.Login("player", "pw", "7", GamePlatform.Google), new NetMaskData(NetMaskType.NONE))));
			NetManager.OnLoginSuccess("S1", "abc");
			lock (_sent)
			{
				_sent.Clear();
			}
		}

		public void Dispose()
		{
			NetManager.Logout();
			SettingPanel.QuickBattle = _quickBattle;
			Datas.ExClear();
			Resources.Place("Message/Prefab/MessageYes", null);
			Resources.Place(TOP, null);
			Resources.Place(BROADCAST, null);
			UnityEngine.Object.DestroyImmediate(_notice);
			UnityEngine.Object.DestroyImmediate(_canvas);
			UnityEngine.Object.DestroyImmediate(_root);
			_server.Dispose();
		}

		#region helpers

		/// <summary>
		/// The corps texts: each reads "D" and its id, and the ones the screens fill in have places
		/// for their values.
		/// </summary>
		private static Json Definitions()
		{
			Dictionary<int, string> names = new Dictionary<int, string>
			{
				{ 1004, "{1} is now {2}" },
				{ 1050, "at {1}" },
				{ 1201, "{1} joined" },
				{ 70004, "banned for {1}h {2}m" },
				{ 70010, "needs {1} money" },
				{ 70048, "{1} applied" },
			};
			// The cost of a corps, the top level, the days a leader may be away; what a donation
			// reward is made of: the bar, its bonus and what that is paid in, the rate per point
			// donated and the second place's rate.
			Dictionary<int, float> values = new Dictionary<int, float>
			{
				{ 3, 500 }, { 9, 5 }, { 24, 7 }, { 35, 100 }, { 36, 20 }, { 37, 2 }, { 38, 0.5f }, { 30, 0.25f },
			};
			Json rows = new Json();
			foreach (int[] range in new[] { new[] { 1, 100 }, new[] { 400, 430 }, new[] { 1000, 1060 }, new[] { 1200, 1210 }, new[] { 3000, 3010 }, new[] { 3500, 3510 }, new[] { 70000, 70090 } })
			{
				for (int id = range[0]; id <= range[1]; id++)
				{
					string name;
					float value;
					Json row = new Json();
					row["id"] = id;
					row["name"] = names.TryGetValue(id, out name) ? name : "D" + id;
					row["value"] = values.TryGetValue(id, out value) ? value : 0;
					rows[id.ToString()] = row;
				}
			}
			return rows;
		}

		/// <summary>
		/// A corps as the server lists it: id, name, leader, level, exp, money, start date, member
		/// count, the player's status with it and its two messages.
		/// </summary>
		private static string League(int lid, string name, string leader, int lv, int money, int members, int status)
		{
			return "[" + lid + ",\"" + name + "\",\"" + leader + "\"," + lv + ",0," + money + ",\"2015/06/01\"," + members + "," + status + ",\"Welcome\",\"Members only\"]";
		}

		/// <summary>
		/// A member as the server lists it: account id, name, level, ability, position, week's and
		/// total donation, seconds offline, message, day's donation and captain.
		/// </summary>
		private static string Member(string aid, string name, int position)
		{
			return "[\"" + aid + "\",\"" + name + "\",10,900," + position + ",5,50,0,\"Hi\",1,2]";
		}

		/// <summary>
		/// Makes the player a member of corps 7 at the given position, as the own corps request
		/// (401) does.
		/// </summary>
		private static LeagueData Join(int position, int lv = 2, int money = 0, int members = 3)
		{
			Datas.CorpsData.OwnDatas.SetData(Json.Parse("{\"a\":" + League(7, "Tigers", "Ann", lv, money, members, 0) + ",\"m\":" + Member("me", "Tigers", position) + "}"));
			Datas.CorpsData.SetDoesJoin(true);
			Datas.CorpsData.AllLeagueMap[7] = Datas.CorpsData.OwnDatas.OwnLeagueStruct;
			return Datas.CorpsData.OwnDatas.OwnLeagueStruct;
		}

		/// <summary>
		/// Answers the next commands with this rid with the status and data given.
		/// </summary>
		private void Reply(int rid, int status, string data)
		{
			lock (_replies)
			{
				_replies[rid] = "{\"rid\":" + rid + ",\"status\":" + status + ",\"data\":" + data + "}";
			}
		}

		/// <summary>
		/// Answers each command of a batch with the reply set for its rid.
		/// </summary>
		private KeyValuePair<int, string> Answer(LocalServer.Hit hit)
		{
			StringBuilder cmds = new StringBuilder();
			foreach (Json cmd in Json.Parse(hit.Form("cmd"))["cmds"])
			{
				lock (_sent)
				{
					_sent.Add(cmd);
				}
				string reply;
				lock (_replies)
				{
					if (!_replies.TryGetValue(cmd["rid"].IntValue, out reply))
					{
						reply = "{\"rid\":" + cmd["rid"].IntValue + ",\"status\":99,\"data\":{}}";
					}
				}
				cmds.Append(cmds.Length == 0 ? "" : ",").Append(reply);
			}
			return LocalServer.Reply(200, "{\"status\":0,\"cmds\":[" + cmds + "]}");
		}

		/// <summary>
		/// The data sent with each command of this rid, in order.
		/// </summary>
		private List<string> Sent(int rid)
		{
			List<string> data = new List<string>();
			lock (_sent)
			{
				foreach (Json cmd in _sent)
				{
					if (cmd["rid"].IntValue == rid)
					{
						data.Add(cmd["data"].ToString());
					}
				}
			}
			return data;
		}

		/// <summary>
		/// Runs a routine of the game's, as its screens start them, until it ends.
		/// </summary>
		/// <summary>
		/// Runs frames until the condition holds.
		/// </summary>
		private static void RunUntil(Func<bool> condition)
		{
			Assert.True(FrameLoop.RunUntil(condition, 5));
		}

		/// <summary>
		/// A behaviour on its own object under the canvas.
		/// </summary>
		private T Add<T>() where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.transform.SetParent(_root.transform, false);
			return go.AddComponent<T>();
		}

		/// <summary>
		/// A screen's behaviour with the texts, buttons, images and objects its scene would give it,
		/// so that its code runs as it does in the scene. Its object is turned on after.
		/// </summary>
		private T Screen<T>(bool active = true) where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			go.transform.SetParent(_root.transform, false);
			T screen = go.AddComponent<T>();
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.GetValue(screen) != null)
				{
					continue;
				}
				GameObject part = new GameObject(field.Name);
				part.transform.SetParent(go.transform, false);
				if (field.FieldType == typeof(GameObject))
				{
					field.SetValue(screen, part);
				}
				else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Button) || field.FieldType == typeof(Image)
					|| field.FieldType == typeof(RawImage) || field.FieldType == typeof(InputField) || field.FieldType == typeof(Toggle))
				{
					field.SetValue(screen, part.AddComponent(field.FieldType));
				}
				else if (field.FieldType == typeof(InfiniteLayoutGroup))
				{
					// The list only keeps its count: its object stays off, so no rows are laid out.
					part.SetActive(false);
					field.SetValue(screen, part.AddComponent<InfiniteLayoutGroup>());
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(part);
				}
			}
			go.SetActive(active);
			return screen;
		}

		#endregion

		#region corps

		[Fact]
		public void TheCorpsListBringsOnePageOfCorpsAndKeepsOnlyThatPagesCorps()
		{
			Datas.CorpsData.AllLeagueMap[99] = new LeagueData();
			// "f" 1: the player was put out of their corps since they last looked.
			Reply(402, 0, "{\"p\":[2,3],\"f\":1,\"list\":[" + League(7, "Tigers", "Ann", 2, 0, 3, 1) + "," + League(8, "Bears", "Bob", 1, 0, 10, 2) + "]}");
			CorpsListsController lists = Add<CorpsListsController>();

			Run(lists.GetLeaguePageFromServer(2));

			Assert.Equal(new[] { "{\"p\":2}" }, Sent(402));
			CorpsAllListData list = Datas.CorpsData.PageListData;
			Assert.Equal(2, list.CurrentPage);
			Assert.Equal(3, list.TotalPage);
			Assert.Equal(new[] { "Tigers", "Bears" }, Array.ConvertAll(list.Pages[2].Rows, r => r.LStruct.Name));
			Assert.Equal(new[] { 7, 8 }, new List<int>(Datas.CorpsData.AllLeagueMap.Keys));
			LeagueData bears = Datas.CorpsData.AllLeagueMap[8];
			Assert.Equal(new object[] { "Bob", 1, 10, 10, CorpsData.MEMBER_TYPE.MEMBER_PROGRESS }, new object[] { bears.LeaderName, bears.LV, bears.MemberAmount, bears.MemberLimit, bears.GetStatus() });
			Assert.Equal(new[] { "D70061" }, NoticeWindow.Shown);
		}

		[Fact]
		public void TheCorpsListOpensAgainOnItsFirstPageWithItsPageSelectorThere()
		{
			// The page selector the list loads, kept under an object that stays off.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			prefabs.transform.SetParent(_root.transform, false);
			CommonPageSelector selector = new GameObject("CommonPageSelector").AddComponent<CommonPageSelector>();
			selector.transform.SetParent(prefabs.transform, false);
			selector.BtnFirst = new GameObject("First").AddComponent<ButtonEx2>();
			selector.BtnPrev = new GameObject("Prev").AddComponent<ButtonEx2>();
			selector.BtnNext = new GameObject("Next").AddComponent<ButtonEx2>();
			selector.BtnLast = new GameObject("Last").AddComponent<ButtonEx2>();
			foreach (ButtonEx2 button in new[] { selector.BtnFirst, selector.BtnPrev, selector.BtnNext, selector.BtnLast })
			{
				button.transform.SetParent(selector.transform, false);
			}
			Resources.Place(CommonPageSelector.ComonPrefabURL, selector.gameObject);
			CorpsListsController lists = Screen<CorpsListsController>(false);
			lists._leftPanel = Screen<CorpsListsLeftPanel>();
			lists._rightPanel = Screen<CorpsListsRightPanel>();
			lists._rightPanel.transform.SetParent(lists.transform, false);
			lists._rightPanel.listItem = new[] { Screen<CorpsListsRightItem>() };
			string page = ",3],\"list\":[" + League(7, "Tigers", "Ann", 2, 0, 3, 1) + "]}";
			try
			{
				Reply(402, 0, "{\"p\":[1" + page);
				Run(lists.Show());
				Reply(402, 0, "{\"p\":[3" + page);
				lists.pageSelectorCommom.BtnLast.onClick.Invoke();
				RunUntil(() => Sent(402).Count == 2 && Datas.CorpsData.PageListData.CurrentPage == 3);
				lists.Hide();

				Reply(402, 0, "{\"p\":[1" + page);
				Run(lists.Show());
				Assert.Equal(1, lists.pageSelectorCommom.CurrentPage);
				Reply(402, 0, "{\"p\":[2" + page);
				lists.pageSelectorCommom.BtnNext.onClick.Invoke();
				RunUntil(() => Sent(402).Count == 4);
			}
			finally
			{
				Resources.Place(CommonPageSelector.ComonPrefabURL, null);
			}

			Assert.Equal(new[] { "{\"p\":1}", "{\"p\":3}", "{\"p\":1}", "{\"p\":2}" }, Sent(402));
		}

		/// <summary>
		/// The corps stage as its scene holds it, on a canvas of the scene's name, where its top bar
		/// is looked up: the list and league screens with their pages, the top bar's place
		/// ("ManuPoint"), and the prefabs of its top bar (with its teaching icon) and of its
		/// broadcast panel. The stage is off until it is shown.
		/// </summary>
		private CorpsControl CorpsStage()
		{
			_canvas = new GameObject("Canvas");
			CorpsControl control = Screen<CorpsControl>(false);
			control.name = "CorpsController";
			control.transform.SetParent(_canvas.transform, false);
			control.MenuPoint.name = "ManuPoint";
			CorpsListsController lists = control._listsController = Screen<CorpsListsController>();
			lists._leftPanel = Screen<CorpsListsLeftPanel>();
			lists._rightPanel = Add<CorpsListsRightPanel>();
			lists._createCorpsMsg = Screen<CreateCorpsMsg>();
			CorpsLeagueController league = control._leagueController = Screen<CorpsLeagueController>(false);
			league._leftPanel = Screen<CorpsLeagueLeftPanel>();
			league._leftPanel.InforMationBtn.gameObject.AddComponent<TabButton>();
			league._leftPanel.ManagerBtn.gameObject.AddComponent<TabButton>();
			league._CorpsLeaguePage = Screen<CorpsLeaguePage>(false);
			league._CorpsLeaguePage._corpsControler = control;
			league._CorpsMemberPage = Screen<CorpsMemberPage>(false);
			league._CorpsDonatePage = Screen<CorpsDonatePage>(false);
			league._CorpsJournalPage = Screen<CorpsJournalPage>(false);
			league._CorpsManagePage = Screen<CorpsManagePage>(false);
			// The prefabs are kept under an object that stays off, so that only their copies wake.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			prefabs.transform.SetParent(_canvas.transform, false);
			GameObject top = new GameObject("CorpsTop");
			top.transform.SetParent(prefabs.transform, false);
			top.AddComponent<CorpsTop>().AddObjs = new[] { TopBarObj.TopBarTeachObj };
			new GameObject("TopBarTeachObj").AddComponent<TopBarTeachObj>().transform.SetParent(top.transform, false);
			Resources.Place(TOP, top);
			GameObject broadcast = new GameObject("BroadCastPanel");
			broadcast.transform.SetParent(prefabs.transform, false);
			Resources.Place(BROADCAST, broadcast);
			return control;
		}

		[Fact]
		public void CreatingACorpsMakesThePlayerItsLeader()
		{
			CorpsControl control = CorpsStage();
			string created = "{\"a\":" + League(12, "Lions", "Tigers", 1, 0, 1, 0) + ",\"m\":" + Member("me", "Tigers", MemberStruct.POSITION_LEADER);
			Reply(405, 0, created + "}");
			// The stage then shows the new corps' info page, which asks for the corps again, its
			// members and its donation reward.
			Reply(401, 0, created + ",\"news\":1}");
			Reply(403, 0, "{\"lv\":1,\"list\":[" + Member("me", "Tigers", MemberStruct.POSITION_LEADER) + "]}");
			Reply(417, 0, "{\"s\":0}");

			Run(control.CreateLeague("Lions"));
			RunUntil(() => control.gameObject.activeSelf);

			Assert.Equal(new[] { "{\"n\":\"Lions\"}" }, Sent(405));
			Assert.True(Datas.CorpsData.DoesJoin);
			LeagueData own = Datas.CorpsData.OwnDatas.OwnLeagueStruct;
			Assert.Equal(new object[] { 12, "Lions", "Tigers", 1 }, new object[] { own.LID, own.Name, own.LeaderName, own.MemberAmount });
			Assert.Equal(MemberStruct.POSITION_LEADER, Datas.CorpsData.OwnDatas.OwnMemberStruct.Position);
			Assert.Equal(1, Datas.CorpsData.OwnDatas.NewMemberRequest);
			Assert.False(control._listsController._createCorpsMsg.gameObject.activeSelf);
			// The list gives way to the info page, its tab checked, under the top bar, which has no
			// teaching icon on this page.
			Assert.False(control._listsController.gameObject.activeSelf);
			CorpsLeaguePage info = control._leagueController._CorpsLeaguePage;
			Assert.True(control._leagueController.gameObject.activeSelf);
			Assert.True(info.gameObject.activeSelf);
			Assert.False(control._leagueController._CorpsMemberPage.gameObject.activeSelf);
			Assert.Equal(new[] { "Lions", "Tigers", "1/10", "Lv.1" }, new[] { info._txtLeagueName.text, info._txtLeaderName.text, info._txtAmount.text, info._txtLV.text });
			Assert.True(control._leagueController._leftPanel.InforMationBtn.GetComponent<TabButton>().IsOn);
			Assert.False(control.MenuPoint.GetComponentInChildren<CorpsTop>().GetTopBarObj(TopBarObj.TopBarTeachObj).gameObject.activeSelf);
		}

		[Fact]
		public void ARefusedCorpsTellsHowLongThePlayerIsBannedOrWhatItCosts()
		{
			CorpsControl control = Add<CorpsControl>();

			// Banned for 7530 seconds: 2 hours and 5 minutes, the 30 seconds left out.
			Reply(405, 16, "{\"t\":7530}");
			Run(control.CreateLeague("Lions"));
			// Not money enough: the cost of a level 1 corps.
			Reply(405, 14, "{}");
			Run(control.CreateLeague("Lions"));

			Assert.Equal(new[] { "banned for 2h 5m", "needs 500 money" }, NoticeWindow.Shown);
			Assert.False(Datas.CorpsData.DoesJoin);
			Assert.Null(Datas.CorpsData.OwnDatas.OwnLeagueStruct);
		}

		[Fact]
		public void ApplyingToACorpsLeavesTheApplicationPendingUntilItIsReviewed()
		{
			LeagueData tigers = new LeagueData();
			tigers.SetData(Json.Parse(League(7, "Tigers", "Ann", 2, 0, 3, 1)));
			Datas.CorpsData.AllLeagueMap[7] = tigers;
			CorpsListsLeftPanel panel = Screen<CorpsListsLeftPanel>();
			panel._corpsControl = Add<CorpsControl>();
			Reply(410, 0, "{}");

			panel.Show(tigers);
			Assert.True(panel.JoinBtn.interactable);
			panel.SendJoinRequest();
			RunUntil(() => NoticeWindow.Shown.Count == 1);

			Assert.Equal(new[] { "{\"id\":7}" }, Sent(410));
			Assert.Equal(CorpsData.MEMBER_TYPE.MEMBER_PROGRESS, tigers.GetStatus());
			Assert.Equal("D70005", NoticeWindow.Shown[0]);
			Assert.False(panel.JoinBtn.interactable);
			Assert.Equal("D70073", panel._txtJoin.text);
		}

		[Fact]
		public void ReviewingAnApplicationMovesTheApplicantIntoTheCorps()
		{
			LeagueData own = Join(MemberStruct.POSITION_LEADER);
			CorpsControl control = Add<CorpsControl>();
			control._leagueController = Add<CorpsLeagueController>();
			control._leagueController._CorpsManagePage = Screen<CorpsManagePage>(false);
			CheckRequestMsg review = Screen<CheckRequestMsg>();
			review._corpsControler = control;
			Reply(403, 0, "{\"list\":[" + Member("a2", "Cat", 6) + "," + Member("a3", "Dog", 6) + "]}");
			Reply(407, 0, "{\"c\":4}");

			Run(control.GetProgressMemberListFromServer(7));
			Assert.Equal(new[] { "a2", "a3" }, new List<string>(own.ProgressListMap.Keys));
			// The manager picks the first applicant's row and accepts.
			Datas.CorpsData.CurrentMsgAID = "a2";
			review.EnterClick();
			RunUntil(() => NoticeWindow.Shown.Count == 1);

			Assert.Equal(new[] { "{\"id\":7,\"new\":1}" }, Sent(403));
			Assert.Equal(new[] { "{\"j\":0,\"s\":1,\"id\":\"a2\"}" }, Sent(407));
			Assert.Equal("Cat joined", NoticeWindow.Shown[0]);
			Assert.Equal(MemberStruct.POSITION_NON, own.LeagueMap["a2"].Position);
			Assert.Equal(new[] { "a3" }, new List<string>(own.ProgressListMap.Keys));
			Assert.Equal(4, own.MemberAmount);
			// The next applicant is picked, and the list shows the one left.
			Assert.Equal("a3", Datas.CorpsData.CurrentMsgAID);
			Assert.Equal(1, review.InfiniteGroup.ChildCount);
			Assert.Equal("1 applied", control._leagueController._CorpsManagePage._txtApplyAmount.text);
		}

		[Fact]
		public void TheMemberListComesFromTheServerAndAFiredMemberLeavesIt()
		{
			LeagueData own = Join(MemberStruct.POSITION_LEADER, 1);
			CorpsControl control = Add<CorpsControl>();
			CorpsMemberPage page = Screen<CorpsMemberPage>();
			page._corpsControler = control;
			Reply(403, 0, "{\"lv\":2,\"list\":[" + Member("me", "Tigers", 1) + "," + Member("m2", "Cat", 4) + "," + Member("m3", "Dog", 6) + "]}");
			Reply(407, 0, "{}");

			Run(control.GetMemberListFromServers(7));
			Assert.Equal(new[] { "me", "m2", "m3" }, new List<string>(own.LeagueMap.Keys));
			Assert.Same(Datas.CorpsData.OwnDatas.OwnMemberStruct, own.LeagueMap["me"]);
			Assert.Equal(3, own.MemberAmount);
			Assert.Equal(2, own.LV);
			Run(page.FireRequest("m3"));

			Assert.Equal(new[] { "{\"id\":7,\"new\":0}" }, Sent(403));
			Assert.Equal(new[] { "{\"j\":0,\"s\":3,\"id\":\"m3\"}" }, Sent(407));
			Assert.Equal(new[] { "me", "m2" }, new List<string>(own.LeagueMap.Keys));
			Assert.Equal(2, own.MemberAmount);
			Assert.Equal(2, page.InfiniteGroup.ChildCount);
		}

		/// <summary>
		/// A member of the corps, from the data the server sends.
		/// </summary>
		private static MemberStruct AddMember(LeagueData own, string aid, string name, int position)
		{
			MemberStruct member = new MemberStruct();
			member.SetData(Json.Parse(Member(aid, name, position)));
			own.AddMember(member);
			return member;
		}

		/// <summary>
		/// The position window, with the server taking every position change.
		/// </summary>
		private CheckPositionMsg PositionScreen()
		{
			CheckPositionMsg appoint = Screen<CheckPositionMsg>(false);
			appoint._corpsControler = Add<CorpsControl>();
			Reply(407, 0, "{}");
			return appoint;
		}

		[Fact]
		public void AppointingAMemberGivesThemTheEmptyPosition()
		{
			LeagueData own = Join(MemberStruct.POSITION_LEADER);
			own.AddMember(Datas.CorpsData.OwnDatas.OwnMemberStruct);
			MemberStruct cat = AddMember(own, "m2", "Cat", 4);
			CheckPositionMsg appoint = PositionScreen();

			// The manager opens the empty advanced slot: the list offers everyone but the manager.
			appoint.UpdateMsg(new CorpsPositionItemStruct(0, MemberStruct.POSITION_ADVANCED));
			appoint.Show(7, MemberStruct.POSITION_ADVANCED);
			RunUntil(() => appoint.InfiniteGroup.ChildCount == 1);
			// They pick Cat's row and confirm.
			Datas.CorpsData.CurrentMsgAID = "m2";
			appoint.EnterClick();
			RunUntil(() => !appoint.gameObject.activeSelf);

			// An empty slot has no holder to take it from first.
			Assert.Equal(new[] { "{\"j\":3,\"s\":6,\"id\":\"m2\"}" }, Sent(407));
			Assert.Equal(MemberStruct.POSITION_ADVANCED, cat.Position);
			Assert.Null(Datas.CorpsData.CurrentMsgAID);
		}

		[Fact]
		public void TakingAPositionAwayTakesItFromItsHolderEvenAfterAnotherRowWasPicked()
		{
			LeagueData own = Join(MemberStruct.POSITION_LEADER);
			MemberStruct dog = AddMember(own, "m3", "Dog", MemberStruct.POSITION_ADVANCED);
			MemberStruct cat = AddMember(own, "m2", "Cat", 4);
			CheckPositionMsg appoint = PositionScreen();

			// The manager opens Dog's slot, picks Cat's row, then takes the slot from Dog.
			appoint.UpdateMsg(new CorpsPositionItemStruct(0, dog));
			appoint.Show(7, MemberStruct.POSITION_ADVANCED);
			RunUntil(() => appoint.InfiniteGroup.ChildCount == 1);
			Datas.CorpsData.CurrentMsgAID = "m2";
			appoint.TakeOffPositionClick();
			RunUntil(() => dog.Position == MemberStruct.POSITION_NON);

			Assert.Equal(new[] { "{\"j\":0,\"s\":7,\"id\":\"m3\"}" }, Sent(407));
			Assert.Equal(4, cat.Position);
		}

		[Fact]
		public void UpgradingTheCorpsPaysForTheNextLevel()
		{
			LeagueData own = Join(MemberStruct.POSITION_LEADER, 2, 5000);
			Datas.CorpsData.JournalDatas.SetCDTime(CorpsControl.MENU_BTN_CD);
			CorpsControl control = Add<CorpsControl>();
			Reply(408, 0, "{}");

			Run(control.UPLeague());

			Assert.Single(Sent(408));
			Assert.Equal(3, own.LV);
			// Level 3 costs 3000.
			Assert.Equal(2000, own.LeagueMoney);
			Assert.Equal(20, own.MemberLimit);
			// The journal is asked for again next time, as the upgrade is in it.
			Assert.Equal(default(DateTime), Datas.CorpsData.JournalDatas.MainMenuCDTime);
		}

		[Fact]
		public void TheCorpsMessageIsSentOnlyWithinItsLengthAndShownOnceTheServerTakesIt()
		{
			LeagueData own = Join(MemberStruct.POSITION_LEADER);
			CorpsControl control = Add<CorpsControl>();
			control._leagueController = Add<CorpsLeagueController>();
			control._leagueController._CorpsManagePage = Screen<CorpsManagePage>(false);
			CorpsInputMsgPanel input = Screen<CorpsInputMsgPanel>();
			input._corpsControler = control;
			Reply(406, 0, "{}");

			input.Show(own.PublicMessage, 10, Crops_Input_Type.Crops_Message_Public, 1, 5);
			input._txtMessage.text = "Play ball, everyone";
			input.OnEnter();
			input._txtMessage.text = "Play ball";
			input.OnEnter();
			RunUntil(() => own.PublicMessage == "Play ball");

			Assert.Equal(new[] { "D70081" }, NoticeWindow.Shown);
			Assert.Equal(new[] { "{\"id\":0,\"p\":\"Play ball\",\"t\":1}" }, Sent(406));
			Assert.Equal("Members only", own.PrivateMessage);
			Assert.Equal("Play ball", control._leagueController._CorpsManagePage.Message.text);
			Assert.False(input.gameObject.activeSelf);
		}

		[Fact]
		public void TheDonationPageRanksTodaysDonorsAndWorksOutThePlayersReward()
		{
			Join(MemberStruct.POSITION_BASIC);
			CorpsDonatePage donate = Screen<CorpsDonatePage>(false);
			donate._corpsControler = Add<CorpsControl>();
			donate.UI_DonateRankItem = new CorpsDonateRankRow[3];
			for (int i = 0; i < donate.UI_DonateRankItem.Length; i++)
			{
				donate.UI_DonateRankItem[i] = Screen<CorpsDonateRankRow>();
			}
			GameObject groups = new GameObject("Groups");
			groups.transform.SetParent(donate.UI_GetReward.transform, false);
			new GameObject("Text").AddComponent<Text>().transform.SetParent(groups.transform, false);
			// The ranking (type 0) and today's own donation (type 2) come from the same rid; the
			// ranking's second entry is the player's.
			Reply(415, 0, "{\"t\":3600,\"list\":{\"1\":[1,\"Ann\",500,0],\"2\":[2,\"Tigers\",120,380],\"3\":[3,\"Bob\",100,20]},\"r\":5000,\"d\":120}");

			donate.Show();
			RunUntil(() => donate.gameObject.activeSelf);

			Assert.Equal(new[] { "{\"t\":0}", "{\"t\":2}" }, Sent(415));
			Assert.Equal(new[] { "1 Ann 500 0", "2 Tigers 120 380", "3 Bob 100 20" }, Array.ConvertAll(donate.UI_DonateRankItem,
				r => r.UI_Rank.text + " " + r.UI_Name.text + " " + r.UI_Donate.text + " " + r.UI_Gap.text));
			Assert.Equal("5000", donate.UI_CorpsRevenue.text);
			Assert.Equal("120", donate.UI_SelfDonate.text);
			// 120 points at 0.5 make 60 coins; reaching 100 adds 20 coins, and second place a
			// quarter of the 60.
			Assert.Equal("<size=28><color=#ffffff>60coins  </color></size><size=24><color=#c69cff>+20coins  +15coins</color></size>", donate.UI_Reward.text);
		}

		[Fact]
		public void YesterdaysDonationRewardIsTakenOnce()
		{
			Join(MemberStruct.POSITION_BASIC);
			CorpsDonatePage donate = Screen<CorpsDonatePage>(false);
			donate._corpsControler = Add<CorpsControl>();
			AllBuildStatus.CorpsIncome.Value = true;
			Reply(417, 0, "{\"g\":[[2,30]]}");
			int money = Datas.UserData.Money;

			donate.OnGetReward();
			RunUntil(() => !AllBuildStatus.CorpsIncome.Value);

			Assert.Equal(new[] { "{\"t\":1}" }, Sent(417));
			Assert.Equal(money + 30, Datas.UserData.Money);
			Assert.Equal(CorpsDonateStruct.EnumRewardStatus.GOT_ALREDY, Datas.CorpsData.OwnDatas.DonateToday.RewardStatus.Value);
		}

		[Fact]
		public void TheJournalTellsWhatHappenedInTheCorps()
		{
			Join(MemberStruct.POSITION_BASIC);
			CorpsControl control = Add<CorpsControl>();
			CorpsJournalRow row = Screen<CorpsJournalRow>();
			Reply(409, 0, "{\"list\":[[1433116800,4,[\"Cat\",3]],[1433120400,6,[\"Dog\",200]]]}");

			Run(control.GetJournalPageFromServers());
			List<JournalStruct> journal = Datas.CorpsData.JournalDatas.JournalList;
			row.SetRowData(journal[0]);

			Assert.Single(Sent(409));
			Assert.Equal(new[] { 4, 6 }, journal.ConvertAll(j => j.Act));
			// A promotion names the member and their new position.
			Assert.Equal("Cat is now D3003", row._txtTitle.text);
			DateTime time = DateTimeOffset.FromUnixTimeSeconds(1433116800).LocalDateTime;
			Assert.Equal("at " + time.Month + "/" + time.Day + " " + time.ToString("HH:mm"), row._txtTime.text);
		}

		[Fact]
		public void ThePlayersCorpsIsLoadedAndLeavingItDropsIt()
		{
			CorpsControl control = Add<CorpsControl>();
			Reply(401, 0, "{\"a\":" + League(7, "Tigers", "Ann", 2, 800, 3, 0) + ",\"m\":" + Member("me", "Tigers", 4) + ",\"news\":2}");
			Reply(411, 0, "{}");

			Run(control.GetOwnCorpsDataFromServer());

			Assert.True(Datas.CorpsData.DoesJoin);
			CorpsOwnData own = Datas.CorpsData.OwnDatas;
			Assert.Equal(new object[] { 7, "Tigers", 800, 2 }, new object[] { own.OwnLeagueStruct.LID, own.OwnLeagueStruct.Name, own.OwnLeagueStruct.LeagueMoney, own.NewMemberRequest });
			Assert.Equal("D3004", own.OwnMemberStruct.PositionName);
			Assert.Same(own.OwnLeagueStruct, Datas.CorpsData.AllLeagueMap[7]);

			Run(control.LeaveLeague());

			Assert.Single(Sent(411));
			Assert.Equal(new[] { "D70018" }, NoticeWindow.Shown);
			Assert.False(Datas.CorpsData.DoesJoin);
			Assert.Null(own.OwnLeagueStruct);
		}

		[Fact]
		public void APlayerNoLongerInTheCorpsIsPutBackToTheCorpsList()
		{
			Join(MemberStruct.POSITION_LEADER, 2, 5000);
			Datas.CorpsData.AllLeagueMap[8] = new LeagueData();
			Datas.CorpsData.PageListData.CurrentPage = 3;
			CorpsControl control = Add<CorpsControl>();
			Reply(408, 100, "{}");

			Run(control.UPLeague());

			Assert.False(Datas.CorpsData.DoesJoin);
			Assert.Empty(Datas.CorpsData.AllLeagueMap);
			Assert.Null(Datas.CorpsData.OwnDatas.OwnLeagueStruct);
			Assert.Equal(1, Datas.CorpsData.PageListData.CurrentPage);
		}

		#endregion

		#region PVP

		[Fact]
		public void AnOpponentsCampIsTheOnlyOneShown()
		{
			PVPCampController camp = Add<PVPCampController>();
			camp.ImgCamps = new GameObject[4];
			for (int i = 0; i < camp.ImgCamps.Length; i++)
			{
				camp.ImgCamps[i] = new GameObject("Camp" + (i + 1));
				camp.ImgCamps[i].transform.SetParent(camp.transform, false);
			}

			camp.SetCamp(PlayerCamp.WU);

			Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(camp.ImgCamps, c => c.activeSelf));
		}

		[Fact]
		public void AWonFightIsSentForTheCheckedOpponentAndTakesThemOffTheList()
		{
			Datas.UserData.Seal = 30;
			// Won 3, lost 1, 40 points today, morale 1 and 2 wins in a row.
			Datas.PvpData.SetOwnStruct(Json.Parse("[3,1,0,40,90,5000,1,2]"));
			// The opponents as rid 57 lists them, three to a page.
			Datas.PvpData.PVPListingFromServer(Json.Parse("{\"time\":600,\"defeat\":[],\"lists\":{\"b1\":[10,\"Ann\",5,2,0,0,900,30],"
				+ "\"b2\":[11,\"Bob\",5,2,0,0,900,30],\"b3\":[12,\"Cat\",5,2,0,0,900,30],\"b4\":[13,\"Dog\",5,2,0,0,900,30]}}"));
			Datas.PvpData.SortListingItem(1);
			PVPController pvp = Screen<PVPController>(false);
			pvp.Group = Add<TabButtonGroup>();
			PVPRighItem bob = Screen<PVPRighItem>();
			bob.transform.SetParent(pvp.Group.transform, false);
			bob.ItemButton = bob.gameObject.AddComponent<TabButton>();
			bob.PlayerInfoStruct = Datas.PvpData.GetShowListIndor(1);
			bob.Index = 1;
			bob.ItemButton.IsOn = true;
			Reply(58, 0, "{\"score\":15,\"streak\":3,\"ki\":2,\"game\":[]}");

			pvp.Fight(1);
			RunUntil(() => Datas.PvpData.OwnStruct.Win == 4);

			Assert.Equal(new[] { "{\"type\":1,\"id\":\"b2\"}" }, Sent(58));
			Assert.Equal(new[] { "b1", "b3", "b4" }, Datas.PvpData.PlayerListData.ConvertAll(p => p.ID));
			Assert.Equal(new[] { 55, 3, 2 }, new[] { Datas.PvpData.OwnStruct.ScoreByDay, Datas.PvpData.OwnStruct.ComboWin, Datas.PvpData.OwnStruct.Morale });

			// With no opponent's tab checked, looking at a team does nothing, and a fight sends nothing
			// and shows the list's page again.
			bob.ItemButton.IsOn = false;
			pvp.playerItem = new PVPRighItem[3];
			for (int i = 0; i < pvp.playerItem.Length; i++)
			{
				pvp.playerItem[i] = Screen<PVPRighItem>();
				pvp.playerItem[i].CampController = Add<PVPCampController>();
				pvp.playerItem[i].CampController.ImgCamps = new[] { new GameObject("Wei"), new GameObject("Shu"), new GameObject("Wu"), new GameObject("Qun") };
			}
			pvp.WatchTeam();
			pvp.Fight(1);
			Assert.Single(Sent(58));
			Assert.Equal(new[] { "b1", "b3", "b4" }, Array.ConvertAll(pvp.playerItem, p => p.PlayerInfoStruct.ID));
		}

		[Fact]
		public void TodaysRankingComesPageByPageWithThePlayersOwnRank()
		{
			PVPRankLeftPanel ranking = Screen<PVPRankLeftPanel>(false);
			ranking.MeRankingRow = Screen<SeasonRankingRow>();
			ranking.RankingRows = new SeasonRankingRow[5];
			for (int i = 0; i < ranking.RankingRows.Length; i++)
			{
				ranking.RankingRows[i] = Screen<SeasonRankingRow>();
			}
			ranking.PageSelector = Screen<SeasonPageSelector>();
			ranking.gameObject.SetActive(true);
			Reply(140, 0, "{\"num\":12,\"myrank\":4,\"mydata\":[0,70],"
				+ "\"list\":{\"a1\":[\"Ann\",90,1],\"a2\":[\"Bob\",80,2],\"a3\":[\"Cat\",75,3]}}");

			// Choosing today's tab shows its list.
			Datas.PvpData.CurrentRanklist.Value = Datas.PvpData.TodayRanklist;
			RunUntil(() => ranking.RankingRows[0].TxName.text == "Ann");

			Assert.Equal(new[] { "{\"type\":1,\"start\":1,\"length\":6}" }, Sent(140));
			Common.Data.PVPData.PVPRankListData today = Datas.PvpData.TodayRanklist;
			Assert.Equal(3, today.TotalPage());
			Assert.Equal(new[] { "1 Ann 90", "2 Bob 80", "3 Cat 75" }, Array.ConvertAll(today.Pages[0].Rows, r => r.Rank + " " + r.Name + " " + r.Score));
			Assert.Equal(new object[] { 4, "Tigers", 70 }, new object[] { today.Me.Rank, today.Me.Name, today.Me.Score });
			Assert.Equal("4", ranking.MeRankingRow.TxRank.text);
			Assert.Equal(3, ranking.PageSelector.TotalPage);
		}

		[Fact]
		public void TheRankTabsChooseBetweenTodaysAndYesterdaysRanking()
		{
			PVPRankTabButton tabs = Screen<PVPRankTabButton>(false);
			TabButtonGroup group = Add<TabButtonGroup>();
			tabs.TabToday = new GameObject("Today").AddComponent<TabButton>();
			tabs.TabToday.transform.SetParent(group.transform, false);
			tabs.TabYesterday = new GameObject("Yesterday").AddComponent<TabButton>();
			tabs.TabYesterday.transform.SetParent(group.transform, false);
			FrameLoop.Step();

			// Opening the ranking starts on today's tab.
			tabs.gameObject.SetActive(true);
			Assert.Same(Datas.PvpData.TodayRanklist, Datas.PvpData.CurrentRanklist.Value);
			Assert.Same(tabs.TabToday, group.CheckedButton);

			// The group tells the tab handler when the player checks another tab.
			tabs.TabYesterday.IsOn = true;
			tabs.ChangePage(group);

			Assert.Same(Datas.PvpData.YesterdayRanklist, Datas.PvpData.CurrentRanklist.Value);
			Assert.False(tabs.TabToday.IsOn);
			Assert.Same(tabs.TabYesterday, group.CheckedButton);
		}

		[Fact]
		public void YesterdaysRankRewardIsTakenOnce()
		{
			PVPRankRightPanel reward = Screen<PVPRankRightPanel>();
			Datas.PvpData.YesterdayRanklist.HasReward.Value = true;
			Reply(142, 0, "[[2,30]]");
			int money = Datas.UserData.Money;

			reward.GetReward();
			RunUntil(() => !Datas.PvpData.YesterdayRanklist.HasReward.Value);

			Assert.Single(Sent(142));
			Assert.Equal(money + 30, Datas.UserData.Money);
			Assert.False(reward.BtnGet.interactable);
		}

		[Fact]
		public void TheRewardListShowsThePlayersStreakAndOffersTheRewardItReaches()
		{
			// Nine streak rewards, none taken yet; the list shows seven of them at a time.
			int[] times = { 2, 3, 5, 7, 10, 12, 15, 20, 30 };
			string rows = "";
			for (int i = 0; i < times.Length; i++)
				rows += (i > 0 ? "," : "") + "'" + (i + 1) + "':{'id':" + (i + 1) + ",'times':" + times[i] + ",'reward_id':900}";
			SBSettings.PVP20Reward.SetData(Rows("{" + rows + "}"));
			SBSettings.PackageForm.SetData(Rows("{'900':{'id':900,'type_1':2,'quantity_1':100}}"));
			GameObject icon = new GameObject("CountableItemIcon");
			icon.AddComponent<CountableItemIcon>();
			Resources.Place("ResourceItem/Icon/CountableItemIcon", icon);
			Reply(144, 0, "0");
			PVPPageController page = Screen<PVPPageController>();
			page.PVPRewardList = Screen<PVPRewardList>(false);
			page.PVPRewardList.RewardListItem = new PVPRewardListItem[7];
			for (int i = 0; i < page.PVPRewardList.RewardListItem.Length; i++)
			{
				PVPRewardListItem item = Screen<PVPRewardListItem>();
				item.Times = new[] { new GameObject("Times").AddComponent<Text>() };
				page.PVPRewardList.RewardListItem[i] = item;
			}
			// The player's own row, as rid 53 brings it: 12 wins in a row, six of the seven shown reached.
			Datas.PvpData.SetOwnStruct(Json.Parse("[6,1,0,40,90,5000,1,12]"));
			// Awake empties the bar when the tables are loaded; no reward is flagged yet.
			page.PVPRewardList.RateBar.fillAmount = 0f;
			Datas.PvpData.RewardListData.HasReward.Value = false;

			page.ShowPVPRewardList(true);
			RunUntil(() => !string.IsNullOrEmpty(page.PVPRewardList.AchieveTimes.text));
			Resources.Place("ResourceItem/Icon/CountableItemIcon", null);
			UnityEngine.Object.DestroyImmediate(icon);

			Assert.Single(Sent(144));
			Assert.Equal("12", page.PVPRewardList.AchieveTimes.text);
			Assert.Equal(new[] { "2", "3", "5", "7", "10", "12", "15" }, Array.ConvertAll(page.PVPRewardList.RewardListItem, item => item.Times[0].text));
			Assert.Equal(1f, page.PVPRewardList.RateBar.fillAmount);
			Assert.True(page.PVPRewardList.GetReward.interactable);
			Assert.True(Datas.PvpData.RewardListData.HasReward.Value);
			Assert.True(page.PVPRewardList.RewardListItem[0].Frame.activeSelf);
			Assert.True(page.PVPRewardList.RewardListItem[6].MaskGroup.activeSelf);
		}

		#endregion

		#region rank list

		/// <summary>
		/// The rank list stage as its scene holds it: the player's row, five rank rows, the page
		/// selector and the category toggles.
		/// </summary>
		private RanklistController RankList()
		{
			RanklistController ranklist = Screen<RanklistController>(false);
			ranklist.RanklistTop = Add<RanklistTop>();
			ranklist.PlayerInfo = Screen<RanklistPlayerInfo>();
			ranklist.UserRankList = Screen<RanklistItem>();
			ranklist.RankListItems = new RanklistItem[RanklistController.MAX_PAGE_NUM];
			for (int i = 0; i < ranklist.RankListItems.Length; i++)
			{
				ranklist.RankListItems[i] = Screen<RanklistItem>();
			}
			ranklist.pageSelector = Screen<PageSelector>();
			ranklist.toggleGroup = new Toggle[4];
			for (int i = 0; i < ranklist.toggleGroup.Length; i++)
			{
				ranklist.toggleGroup[i] = new GameObject("Toggle" + (i + 1)).AddComponent<Toggle>();
				ranklist.toggleGroup[i].transform.SetParent(ranklist.transform, false);
			}
			ranklist.gameObject.SetActive(true);
			ranklist.AwakeStage();
			return ranklist;
		}

		/// <summary>
		/// The ranks from..to as RID 323 lists them, keyed by rank: rank, account, name, value.
		/// </summary>
		private static string Ranks(int from, int to)
		{
			StringBuilder list = new StringBuilder();
			for (int rank = from; rank <= to; rank++)
			{
				list.Append(list.Length == 0 ? "" : ",").Append("\"" + rank + "\":[" + rank + ",\"p" + rank + "\",\"Player" + rank + "\"," + (1000 - rank) + "]");
			}
			return "{" + list + "}";
		}

		private static string[] Row(RanklistItem item)
		{
			return new[] { item.TxRank.text, item.TxName.text, item.TxNum.text };
		}

		/// <summary>
		/// The rank list opened from the main menu: the player's ability, twelve ranks, and the
		/// first page of five shown.
		/// </summary>
		private RanklistController ShownRankList()
		{
			RanklistController ranklist = RankList();
			Reply(321, 0, "{\"ability\":4321}");
			Reply(322, 0, "{\"num\":12}");
			Reply(323, 0, "{\"mydata\":[9,\"me\",\"Tigers\",991],\"list\":" + Ranks(1, 5) + "}");
			Run(ranklist.ShowStage(SID.MainMenuController, null));
			RunUntil(() => ranklist.RankListItems[4].TxName.text == "Player5");
			return ranklist;
		}

		[Fact]
		public void TheRankListShowsThePlayersRankAndTheFirstPageOfRanks()
		{
			RanklistController ranklist = ShownRankList();

			Assert.Single(Sent(321));
			Assert.Equal(new[] { "{\"type\":1}" }, Sent(322));
			Assert.Equal(new[] { "{\"type\":1,\"start\":1,\"length\":5}" }, Sent(323));
			Assert.Equal("4321", ranklist.PlayerInfo.Total.text);
			Assert.Equal(new[] { "9", "Tigers", "991" }, Row(ranklist.UserRankList));
			Assert.Equal(new[] { "1", "Player1", "999" }, Row(ranklist.RankListItems[0]));
			Assert.Equal(new[] { "5", "Player5", "995" }, Row(ranklist.RankListItems[4]));
			Assert.Equal("1 / 3", ranklist.pageSelector.PageInfo.text);
		}

		[Fact]
		public void TheNextPageShowsTheNextRanksAndALastPageBlanksTheRowsItLacks()
		{
			RanklistController ranklist = ShownRankList();

			Reply(323, 0, "{\"mydata\":[9,\"me\",\"Tigers\",991],\"list\":" + Ranks(11, 12) + "}");
			ranklist.pageSelector.OnClickBtnEnd();
			RunUntil(() => ranklist.RankListItems[0].TxName.text == "Player11");

			Assert.Equal("{\"type\":1,\"start\":11,\"length\":5}", Sent(323)[1]);
			Assert.Equal(new[] { "12", "Player12", "988" }, Row(ranklist.RankListItems[1]));
			Assert.Equal(new[] { "-", "-", "-" }, Row(ranklist.RankListItems[2]));
			Assert.False(ranklist.RankListItems[4].BtnWatch.activeSelf);
			Assert.Equal("3 / 3", ranklist.pageSelector.PageInfo.text);
		}

		[Fact]
		public void AttackingFromTheRankListTargetsTheRowsPlayerAndCostsActionPoints()
		{
			RanklistController ranklist = ShownRankList();
			Datas.UserData.Seal = 7;
			Reply(325, 0, "{\"game\":[]}");

			ranklist.BattleTeam(3);
			RunUntil(() => Datas.UserData.Seal == 2);
			// Two points left are too few for another attack, which is not asked for.
			ranklist.BattleTeam(1);
			FrameLoop.Step();

			// Row 3 of page 1 is rank 3.
			Assert.Equal(new[] { "{\"a_id\":\"p3\"}" }, Sent(325));
			Assert.Equal(2, Datas.UserData.Seal);
		}

		#endregion
	}
}
