using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Mall;
using Common.Players;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The card screens as the player runs them: card packs, enhance, evolution, grant, firing,
	/// fragments and the team editor. Requests go to a server on this machine; the tests read what
	/// came back into the game's data and what the screens were shown.
	/// </summary>
	public class CardsTests : IDisposable
	{
		private const string CANVAS = "Canvas";

		/// <summary>
		/// The window each message prefab holds: it keeps the messages opened.
		/// </summary>
		private class Window : BaseMessage
		{
			public static readonly List<MessageData> Opened = new List<MessageData>();

			protected override void AwakeMessage()
			{
				Opened.Add(Data);
			}
		}

		/// <summary>
		/// A card prefab's art: it keeps the card it was given.
		/// </summary>
		private class BigArt : PerfectBigCard
		{
			protected override void InitialCardInfo()
			{
			}
		}

		private class MediumArt : SmallCard
		{
			protected override void InitialCardInfo()
			{
			}
		}

		/// <summary>
		/// The page selector a card list loads; its page buttons are not pressed here, so it wires
		/// none.
		/// </summary>
		private class Pages : CommonPageSelector
		{
			private void Awake()
			{
			}

			private void OnDestroy()
			{
			}
		}

		private static readonly SID[] STAGES =
		{
			SID.DrawOneCardPanel, SID.DrawTenCardPanel, SID.DrawRewardPanel, SID.EnhanceController,
		};

		private readonly LocalServer _server = new LocalServer();
		private readonly Dictionary<int, string> _replies = new Dictionary<int, string>();
		private readonly List<Json> _sent = new List<Json>();
		private readonly List<GameObject> _made = new List<GameObject>();
		private readonly List<string> _placed = new List<string>();
		private readonly GameObject _messages;

		public CardsTests()
		{
			Window.Opened.Clear();
			SBSettings.ExInitialize();
			Datas.ExInitialize();
			SBResource.ExInitialize();
			Make(CANVAS, typeof(RectTransform));
			_messages = Make("CardsTestsMessages");
			Dictionary<SID, string> files = new Dictionary<SID, string>();
			foreach (SID sid in STAGES)
			{
				files[sid] = "Prefab/Stage";
			}
			StageManager.Initialize(files, new Dictionary<SID, string>(), CANVAS, SID.MainMenuController);
			GameObject window = Make("Window");
			window.AddComponent<Window>();
			foreach (MID id in Enum.GetValues(typeof(MID)))
			{
				Place("Message/Prefab/" + id, window);
			}
			MessageManager.Initialize(_messages);
			GameObject mask = Make("NetLoadMask");
			NetLoadMaskObj maskObj = mask.AddComponent<NetLoadMaskObj>();
			maskObj.AlphaMask = Child(mask, "Alpha", typeof(RectTransform));
			maskObj.AlphaMask.AddComponent<Image>();
			maskObj.BallMask = Child(mask, "Ball");
			Place("ResourceItem/PlayerCard/PerfectBigCard", Make("PerfectBigCard", typeof(RectTransform), typeof(BigArt)));
			Place("ResourceItem/PlayerCard/MediumCard", Make("MediumCard", typeof(RectTransform), typeof(MediumArt)));

			SBSettings.String.SetData(Rows("{'216':{'id':216,'msg':'packet full'}}"));
			// Cards 1001 to 1004: a fielder of Wei, a pitcher of Shu, an experience card of Wei
			// and a fielder of Wu.
			SBSettings.Players.SetData(Rows("{'1001':" + PlayerRow(1001, 1, 1, 2) + ",'1002':" + PlayerRow(1002, 2, 0, 3) + ","
				+ "'1003':" + PlayerRow(1003, 1, 2, 1) + ",'1004':" + PlayerRow(1004, 3, 1, 4) + "}"));
			SBSettings.StringPlayers.SetData(Rows("{'1':{'id':1,'msg':'Cao Cao'},'2':{'id':2,'msg':'Liu Bei'},'3':{'id':3,'msg':'Book'},'4':{'id':4,'msg':'Sun Quan'}}"));
			// Row 23: the packet holds 12 cards at level 10. Row 10: the exp a card of grade 1
			// needs for each level.
			SBSettings.Level.SetData(Rows("{'23':{'id':23,'level_10':12},'10':{'id':10,'level_1':0,'level_2':100,'level_3':300,'level_4':600,"
				+ "'level_5':1000,'level_6':1500,'level_7':2100,'level_8':2800,'level_9':3600,'level_10':4500,'level_11':5500}}"));
			// Grade 1 cards reach level 10; 10: upgrade points per level; 66 to 69 and 501: the
			// enhance costs.
			SBSettings.Const.SetData(Rows("{'1':{'id':1,'value':10},'10':{'id':10,'value':1},'66':{'id':66,'value':0.2},'67':{'id':67,'value':30},"
				+ "'68':{'id':68,'value':2},'69':{'id':69,'value':10},'501':{'id':501,'value':1}}"));

			_server.Answer = Answer;
			NetManager.Initialize(_server.Url + "includes/tools/mobile_gateway.php", NetMode.Version1);
			LoginRequest login = LoginRequest.Login("player", "pw", "7", GamePlatform.Google);
			Run(Wait(NetManager.SendLoginRrequest(login, new NetMaskData(NetMaskType.NONE))));
			NetManager.OnLoginSuccess(login.Result["ssid"].StringValue, login.Result["session"].StringValue);
			lock (_replies)
			{
				_sent.Clear();
			}
		}

		public void Dispose()
		{
			NetManager.Logout();
			MessageManager.ClearMessage();
			foreach (string path in _placed)
			{
				Resources.Place(path, null);
			}
			Datas.ExClear();
			foreach (GameObject made in _made)
			{
				UnityEngine.Object.DestroyImmediate(made);
			}
			_server.Dispose();
		}

		#region The server

		/// <summary>
		/// Answers each command of a post from _replies by its rid ({"status":..,"data":..}), and
		/// the login with a session.
		/// </summary>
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

		private void Reply(int rid, int status, string data)
		{
			lock (_replies)
			{
				_replies[rid] = "{\"status\":" + status + ",\"data\":" + data.Replace('\'', '"') + "}";
			}
		}

		/// <summary>
		/// The data of each command sent with the rid, in order.
		/// </summary>
		private List<string> Sent(int rid)
		{
			lock (_replies)
			{
				return _sent.FindAll(c => c["rid"].IntValue == rid).ConvertAll(c => c["data"] == null ? "" : Json.Stringify(c["data"], true));
			}
		}

		#endregion

		#region Helpers

		private GameObject Make(string name, params Type[] components)
		{
			GameObject made = new GameObject(name, components);
			_made.Add(made);
			return made;
		}

		private static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			GameObject child = new GameObject(name, components);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		private void Place(string path, UnityEngine.Object asset)
		{
			Resources.Place(path, asset);
			_placed.Add(path);
		}

		/// <summary>
		/// A table's rows keyed by id, from JSON written with single quotes.
		/// </summary>
		private static Json Rows(string json)
		{
			return Json.Parse(json.Replace('\'', '"'));
		}

		private static IEnumerator Wait(object wait)
		{
			yield return wait;
		}

		private static IEnumerator Then(IEnumerator routine, Action after)
		{
			yield return routine;
			after();
		}

		private static void Run(IEnumerator routine)
		{
			bool done = false;
			CoroutineEx.StartCoroutine(Then(routine, () => done = true));
			Assert.True(FrameLoop.RunUntil(() => done, 5));
		}

		private static void Settle(Func<bool> until)
		{
			Assert.True(FrameLoop.RunUntil(until, 5));
		}

		private static List<string> Messages()
		{
			return Window.Opened.ConvertAll(m => m.Content == null || m.Content.Length == 0 ? null : (string)m.Content[0]);
		}

		/// <summary>
		/// A card record as the server sends it: card id, status, the four granted gains, field,
		/// exp, level, grade, expectation, evolution progress and growth.
		/// </summary>
		private static string Card(int cardId, int level = 1, int exp = 0, int born = 1, int evBase = 0, int potential = 0, string gains = "0,0,0,0")
		{
			return "[" + cardId + ",0," + gains + ",0,0,0,0,0," + exp + "," + level + "," + born + ",0,0,0,0," + evBase + ",0,0,0," + potential + "]";
		}

		/// <summary>
		/// A card's settings: camp, type (0 pitcher, 1 fielder, 2 experience), stars, and 100
		/// enhance exp (500 for the experience card).
		/// </summary>
		private static string PlayerRow(int id, int camp, int type, int star)
		{
			return "{'id':" + id + ",'o_id':" + id + ",'name':" + (id - 1000) + ",'camp':" + camp + ",'type':" + type + ",'star':" + star
				+ ",'quality':1,'enhance_exp':" + (type == 2 ? 500 : 100) + ",'release':1,'contact':10,'power':10,'agility':10,'mental':10,"
				+ "'contact_ratio':0.25,'power_ratio':0.25,'agility_ratio':0.25,'mental_ratio':0.25}";
		}

		/// <summary>
		/// Nine places of a lineup: the player ids given, then empty ones.
		/// </summary>
		private static string Nine(params string[] ids)
		{
			List<string> places = new List<string>();
			for (int i = 0; i < 9; i++)
			{
				places.Add("'" + (i < ids.Length ? ids[i] : "") + "'");
			}
			return "[" + string.Join(",", places) + "]";
		}

		/// <summary>
		/// The player at level 10 with the cards given by player id; team 0 is chosen, with the
		/// fielders given by position (from 1), the pitchers given, and the fielders batting in
		/// their order.
		/// </summary>
		private static void GivePlayer(string cards, string[] fielders = null, string[] pitchers = null)
		{
			Datas.UserData.NewbieState = Json.Parse("[" + string.Join(",", new string('1', 200).ToCharArray()) + "]");
			fielders = fielders ?? new string[0];
			List<string> positions = new List<string>();
			for (int i = 0; i < fielders.Length; i++)
			{
				positions.Add("'" + (i + 1) + "':'" + fielders[i] + "'");
			}
			Datas.UserData.Level = 10;
			Datas.PlayerData.SetData(Rows("{'b':1,'r':[{" + cards + "}," + Nine(fielders) + ",{" + string.Join(",", positions) + "},"
				+ Nine(pitchers ?? new string[0]) + "]}"));
		}

		#endregion

		#region Card packs

		/// <summary>
		/// Pack 31 sells for 100 of the iron ball (jade 4), 900 for ten.
		/// </summary>
		private static MallDB GivePack()
		{
			SBSettings.Mall.SetData(Rows("{'31':{'id':31,'name':'Iron pack','currency':17,'money':100,'money_ten':900,'items':5}}"));
			return new MallDB(31);
		}

		/// <summary>
		/// The one-card panel's prefab: its card slot, and the buy-again and close buttons under
		/// its content.
		/// </summary>
		private DrawOneCardPanel OneCardPanelPrefab()
		{
			GameObject prefab = Make("DrawOneCardPanel", typeof(RectTransform));
			DrawOneCardPanel panel = prefab.AddComponent<DrawOneCardPanel>();
			panel.Content = Child(prefab, "Content", typeof(RectTransform), typeof(Animation));
			Child(panel.Content, "Button_buy", typeof(RectTransform), typeof(ButtonEx2));
			Child(panel.Content, "Button_Close", typeof(RectTransform));
			panel.Cards = new[] { Child(panel.Content, "card0", typeof(RectTransform)) };
			Place("Prefab/Stage/DrawOneCardPanel", prefab);
			return panel;
		}

		[Fact]
		public void BuyingAPackPaysForItAndShowsTheCardDrawnOnTheOneCardPanel()
		{
			GivePlayer("'p1':" + Card(1001));
			Datas.UserData.Jade4 = 150;
			MallDB pack = GivePack();
			DrawOneCardPanel prefab = OneCardPanelPrefab();
			Reply(55, 0, "{'pay':[[17,-100]],'normal':[[13,['p2'," + Card(1004) + "]]]}");

			CardPackController.OnSendBuyCardPackMessage(new object[] { pack });
			Settle(() => StageManager.HasStage(SID.DrawOneCardPanel) && prefab.Cards[0].GetComponentInChildren<BigArt>() != null);

			Assert.Equal(new[] { "{\"pack\":31,\"num\":1}" }, Sent(55));
			Assert.Equal(50, Datas.UserData.Jade4);
			Assert.Equal(1004, Datas.PlayerData.GetPlayerByPlayerId("p2").CardId);
			Assert.Equal("p2", prefab.Cards[0].GetComponentInChildren<BigArt>().PlayerID);
			DrawOneCardPanel shown = (DrawOneCardPanel)StageManager.GetStage(SID.DrawOneCardPanel);
			// 50 left cannot pay for another pack.
			Assert.False(shown.transform.FindChild("Content/Button_buy").GetComponent<ButtonEx2>().interactable);
			Settle(() => shown.transform.FindChild("Content/Button_Close").gameObject.activeSelf);

			shown.OnCancel();
			Settle(() => !StageManager.HasStage(SID.DrawOneCardPanel));
		}

		[Fact]
		public void BuyingTenPacksPaysTheTenPriceAndTurnsTheTenCardsOverOnTheTenCardPanel()
		{
			GivePlayer("'p1':" + Card(1001));
			Datas.UserData.Jade4 = 1000;
			MallDB pack = GivePack();
			GameObject prefab = Make("DrawTenCardPanel", typeof(RectTransform));
			DrawTenCardPanel panel = prefab.AddComponent<DrawTenCardPanel>();
			panel.Content = Child(prefab, "Content", typeof(RectTransform), typeof(Animation));
			Child(panel.Content, "Button_buy", typeof(RectTransform), typeof(ButtonEx2));
			Child(panel.Content, "Button_Close", typeof(RectTransform));
			panel.Cards = new GameObject[10];
			List<string> drawn = new List<string>();
			for (int i = 0; i < 10; i++)
			{
				panel.Cards[i] = Child(panel.Content, "card" + i, typeof(RectTransform), typeof(Animation));
				Child(panel.Cards[i], "Image", typeof(RectTransform));
				Child(panel.Cards[i], "effect", typeof(RectTransform), typeof(Animator)).SetActive(false);
				// The seventh is a three-star card, turned over on its own after the others.
				drawn.Add("[13,['n" + i + "'," + Card(i == 6 ? 1002 : 1003) + "]]");
			}
			Place("Prefab/Stage/DrawTenCardPanel", prefab);
			Reply(55, 0, "{'pay':[[17,-900]],'normal':[" + string.Join(",", drawn) + "]}");

			CardPackController.OnSendBuyTenCardPackMessage(new object[] { pack });
			Settle(() => StageManager.HasStage(SID.DrawTenCardPanel));
			DrawTenCardPanel shown = (DrawTenCardPanel)StageManager.GetStage(SID.DrawTenCardPanel);
			GameObject buy = shown.transform.FindChild("Content/Button_buy").gameObject;
			Assert.False(buy.activeSelf);
			Settle(() => buy.activeSelf);

			Assert.Equal(new[] { "{\"pack\":31,\"num\":10}" }, Sent(55));
			Assert.Equal(100, Datas.UserData.Jade4);
			Assert.Equal(11, Datas.PlayerData.GetPlayerNum);
			for (int i = 0; i < 10; i++)
			{
				Assert.Equal("n" + i, panel.Cards[i].GetComponentInChildren<MediumArt>().PlayerID);
				Assert.False(panel.Cards[i].transform.FindChild("effect").gameObject.activeSelf);
			}
			// 100 left cannot pay for ten more.
			Assert.False(buy.GetComponent<ButtonEx2>().interactable);

			shown.OnCancel();
			Settle(() => !StageManager.HasStage(SID.DrawTenCardPanel));
		}

		#endregion

		#region Card lists

		/// <summary>
		/// A card list screen's prefab: slots card0 to card5 under its content, each with its
		/// selection frame and mask, the card a slot holds, and the page selector it loads.
		/// </summary>
		private T CardListPrefab<T>(string name) where T : SelectCardPanel
		{
			GameObject prefab = Make(name, typeof(RectTransform));
			T panel = prefab.AddComponent<T>();
			panel.Info = new SelectCardPanel.PanelInfo();
			panel.Content = Child(prefab, "Content", typeof(RectTransform)).transform;
			for (int i = 0; i < 6; i++)
			{
				GameObject position = Child(Child(panel.Content.gameObject, "card" + i, typeof(RectTransform)), "card_position", typeof(RectTransform));
				Child(Child(position, "Select", typeof(RectTransform)), "Factor", typeof(RectTransform));
				Child(position, "BlackMask", typeof(RectTransform));
			}
			panel.CardPrefab = Make("Card", typeof(RectTransform), typeof(MediumArt));
			panel.SelectPagePosition = Child(prefab, "Pages", typeof(RectTransform));
			GameObject pages = Make("CommonPageSelector", typeof(RectTransform));
			CommonPageSelector selector = pages.AddComponent<Pages>();
			selector.BtnFirst = Child(pages, "First", typeof(RectTransform)).AddComponent<ButtonEx2>();
			selector.BtnPrev = Child(pages, "Prev", typeof(RectTransform)).AddComponent<ButtonEx2>();
			selector.BtnNext = Child(pages, "Next", typeof(RectTransform)).AddComponent<ButtonEx2>();
			selector.BtnLast = Child(pages, "Last", typeof(RectTransform)).AddComponent<ButtonEx2>();
			Place(CommonPageSelector.ComonPrefabURL, pages);
			Place("Prefab/Stage/" + name, prefab);
			return panel;
		}

		/// <summary>
		/// The card the list shows for the player id.
		/// </summary>
		private static MinCard Listed(SelectCardPanel panel, string playerId)
		{
			return Array.Find(panel.Content.GetComponentsInChildren<MediumArt>(true), c => c.PlayerID == playerId);
		}

		private static void Tap(SelectCardPanel panel, string playerId)
		{
			MinCard card = Listed(panel, playerId);
			Assert.NotNull(card);
			panel.OnSendClickCardMessage(new object[] { card });
		}

		#endregion

		#region Enhance

		private EnhanceController EnhancePrefab()
		{
			EnhanceController prefab = CardListPrefab<EnhanceController>("EnhanceController");
			GameObject root = prefab.gameObject;
			prefab.EnhanceTop = Child(root, "EnhanceTop").AddComponent<BaseStage>();
			prefab.EaterTitle = Child(root, "EaterTitle");
			prefab.ShowTeam = Child(root, "ShowTeam");
			prefab.ShowNoTeam = Child(root, "ShowNoTeam");
			prefab.ShowAll = Child(root, "ShowAll");
			prefab.SelectTitle = Child(root, "SelectTitle");
			prefab.SelectFoodNumder = Child(root, "FoodNumber", typeof(RectTransform)).AddComponent<Text>();
			GameObject eater = Child(Child(Child(Child(root, "CardMedium"), "card0"), "card_position"), "CardInfo", typeof(RectTransform));
			eater.AddComponent<MediumArt>();
			prefab.EffectSuccess = Make("EffectSuccess");
			prefab.EffectPerfect125 = Make("EffectPerfect125");
			prefab.EffectPerfect = Make("EffectPerfect");
			EnhanceBtnInfoObj buttons = Child(root, "Buttons").AddComponent<EnhanceBtnInfoObj>();
			buttons.BuyBtn = Child(buttons.gameObject, "Buy", typeof(RectTransform)).AddComponent<SpendResourceButton>();
			buttons.BuyBtn.UICost = Child(buttons.BuyBtn.gameObject, "Cost", typeof(RectTransform)).AddComponent<Text>();
			buttons.GoToEvBtn = Child(buttons.gameObject, "GoToEv", typeof(RectTransform)).AddComponent<Button>();
			buttons.AutoEatBtn = Child(buttons.gameObject, "AutoEat", typeof(RectTransform)).AddComponent<Button>();
			buttons.MaxPrompt = Child(buttons.gameObject, "MaxPrompt");
			buttons.MaxBorn = Child(buttons.gameObject, "MaxBorn");
			prefab.enhanceBtnInfoObj = buttons;
			EnhanceEaterLvInfoObj level = Child(root, "Level").AddComponent<EnhanceEaterLvInfoObj>();
			level.BeforeLevel = Child(level.gameObject, "Before", typeof(RectTransform)).AddComponent<Text>();
			level.AfterLevel = Child(level.gameObject, "After", typeof(RectTransform)).AddComponent<Text>();
			level.BeforeExpBar = Child(level.gameObject, "BeforeBar", typeof(RectTransform)).AddComponent<Image>();
			level.AfterExpBar = Child(level.gameObject, "AfterBar", typeof(RectTransform)).AddComponent<Image>();
			prefab.enhanceEaterLvInfoObj = level;
			return prefab;
		}

		[Fact]
		public void EnhancingACardSacrificesTheCardsChosenAndTakesTheLevelAndExpTheServerGives()
		{
			// p1 is enhanced with p3 (an experience card) and p5, both of its camp, Wei.
			GivePlayer("'p1':" + Card(1001) + ",'p3':" + Card(1003) + ",'p5':" + Card(1001, 3, 40) + ",'p4':" + Card(1004));
			EnhanceController prefab = EnhancePrefab();
			Reply(61, 0, "['1.5',350,[],3]");

			Run(StageManager.AddStage(SID.EnhanceController));
			EnhanceController enhance = (EnhanceController)StageManager.GetStage(SID.EnhanceController);
			enhance.OnShowAll();
			Tap(enhance, "p1");
			Assert.Equal(EnhanceController.EnhanceStatus.Food, enhance.Status);
			Assert.Equal("p1", enhance.EaterCard.PlayerID);
			Tap(enhance, "p3");
			Tap(enhance, "p5");
			// The costs: p3 ceil(500 / 30) = 17; p5 ceil((100 + 40 * 0.2) / 30) = 4, plus 2 for
			// each level over 1.
			Assert.Equal("25", prefab.enhanceBtnInfoObj.BuyBtn.UICost.text);
			Assert.Equal("2 / 8", prefab.SelectFoodNumder.text);

			enhance.OnEnhance();
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p3") == null);

			Assert.Equal(new[] { "{\"host\":\"p1\",\"sacrifice\":[\"p3\",\"p5\"]}" }, Sent(61));
			Assert.Null(Datas.PlayerData.GetPlayerByPlayerId("p5"));
			PlayerDB eater = Datas.PlayerData.GetPlayerByPlayerId("p1");
			Assert.Equal(3, eater.Level);
			Assert.Equal(350, eater.Exp);
			Assert.NotNull(Datas.PlayerData.GetPlayerByPlayerId("p4"));
			Assert.Equal("0 / 8", prefab.SelectFoodNumder.text);
		}

		#endregion
	}
}
