/*
 * Drives the game's shell code (top bar, market, purchase menu, tips, guide missions, the atari
 * board, the login reward, the pack shop and the settings) against a local Gateway that answers
 * each request id with a reply queued beforehand and records what was sent. The constructor resets
 * the game's static settings, data and resources, points StageManager and MessageManager at test
 * objects, and fills every tip slot with a Shown prefab; Dispose undoes this in the reverse
 * direction. Each test queues its replies before it acts, so a request finds its answer at once,
 * then waits with Settle for the data or screen to catch up. Every GameObject made and every
 * resource placed is recorded so the next test starts from the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Tip.Scripts.Events;
using Common.Data;
using Common.Settings;
using Engine.IAP;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using Engine.Utility;
using Guide;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Routines;

namespace Game.Tests
{
	/// <summary>
	/// The shell around the screens: the top bar, the market and the purchase menu, tips and the
	/// guide, the atari game and the login reward. Requests go to a server on this machine; the
	/// tests read what came back into the game's data and onto the screens' parts.
	/// </summary>
	public class ShellTests : IDisposable
	{
		/// <summary>
		/// Used both to find or make the canvas object and as the canvas name handed to
		/// StageManager.Initialize, so the two stay the same object.
		/// </summary>
		private const string CANVAS = "Canvas";

		/// <summary>
		/// A tip prefab's tip: it keeps the text it shows.
		/// </summary>
		private class Shown : TipBase
		{
			/// <summary>
			/// Holds the last string given through either ShowTip or UpdateTip; the Tip helper
			/// reads it back by the tip's object name.
			/// </summary>
			public string Text;

			public override void ShowTip(string tip)
			{
				Text = tip;
			}

			public override void UpdateTip(string str)
			{
				Text = str;
			}
		}

		/// <summary>
		/// A stage prefab's stage: it keeps what it was shown with.
		/// </summary>
		private class Panel : BaseStage
		{
			/// <summary>
			/// The tests read the parameters a stage got: the purchase test takes element 0 as the
			/// array of rewards drawn.
			/// </summary>
			public object[] Shown;

			public override IEnumerator ShowStage(SID fromSid, object[] param)
			{
				Shown = param;
				yield break;
			}
		}

		/// <summary>
		/// A screen's top bar: its items are set as the inspector sets them, before it wakes, and it
		/// keeps the back and home presses its items send up.
		/// </summary>
		private class ShellTopBar : TopBar
		{
			/// <summary>
			/// Static because the constructor reads it while AddComponent is creating the
			/// component; a test must assign it just before AddComponent, and the value stays set
			/// for later tests.
			/// </summary>
			public static TopBarObj[] Items;
			/// <summary>
			/// Order matters: the return item's test compares it against back then home.
			/// </summary>
			public readonly List<string> Pressed = new List<string>();

			public ShellTopBar()
			{
				AddObjs = Items;
			}

			public override void OnSendTopBarBackMessage()
			{
				Pressed.Add("back");
			}

			public override void OnSendTopBarHomeMessage()
			{
				Pressed.Add("home");
			}
		}

		/// <summary>
		/// Each of these stages is mapped to the "Prefab/Stage" folder; the prefab helpers place
		/// their prefab in that folder under the stage's name.
		/// </summary>
		private static readonly SID[] STAGES =
		{
			SID.SimpleMarket, SID.InAppPurchaseMenu, SID.DrawRewardPanel, SID.LoginRewardPanel,
		};

		/// <summary>
		/// Logged in by the constructor and disposed last in Dispose; Reply queues an answer for a
		/// request id and Sent lists the data of each command sent with it.
		/// </summary>
		private readonly Gateway _gateway = new Gateway();
		/// <summary>
		/// Each object made through Make, destroyed in Dispose so objects do not pile up between
		/// tests.
		/// </summary>
		private readonly List<GameObject> _made = new List<GameObject>();
		/// <summary>
		/// Each resource path placed through Place; Dispose places null at each so later tests
		/// don't load this test's prefabs.
		/// </summary>
		private readonly List<string> _placed = new List<string>();
		private readonly GameObject _canvas;
		/// <summary>
		/// The canvas's children before the test, so Dispose destroys only what this test added and
		/// keeps an earlier test's children.
		/// </summary>
		private readonly List<Transform> _before = new List<Transform>();
		/// <summary>
		/// Parent handed to MessageManager; tests find the open Window under it to press its yes
		/// button.
		/// </summary>
		private readonly GameObject _messages;
		/// <summary>
		/// Set only by StartMainControl; Dispose uses it to take this MainControl off the net
		/// events.
		/// </summary>
		private MainControl _main;

		public ShellTests()
		{
			// Window.Opened collects each opened message across tests, so it is cleared for
			// Messages() to see only this test's messages.
			Window.Opened.Clear();
			SBSettings.ExInitialize();
			Datas.ExInitialize();
			SBResource.ExInitialize();
			// The tips and the stages go to the first scene's Canvas, which an earlier test may
			// have left; what these tests put on it is taken off again.
			_canvas = GameObject.Find(CANVAS) ?? Make(CANVAS, typeof(RectTransform));
			foreach (Transform child in _canvas.transform)
			{
				_before.Add(child);
			}
			_messages = Make("ShellTestsMessages");
			// Only the stages in STAGES get a folder; the second dictionary passed next is empty.
			Dictionary<SID, string> files = new Dictionary<SID, string>();
			foreach (SID sid in STAGES)
			{
				files[sid] = "Prefab/Stage";
			}
			StageManager.Initialize(files, new Dictionary<SID, string>(), CANVAS, SID.MainMenuController);
			GameObject window = Make("Window");
			window.AddComponent<Window>();
			// The three message kinds share one Window object as their prefab, so any message
			// comes up with a Window the tests can press.
			foreach (MID id in new[] { MID.MessageYes, MID.MessageYesNo, MID.MessageConfirm })
			{
				Place("Message/Prefab/" + id, window);
			}
			MessageManager.Initialize(_messages);
			// Every TipID gets a prefab of its own name holding a Shown, so a tip comes up as a
			// child named after its id, which Tip() looks up.
			foreach (Tip.TipID id in Enum.GetValues(typeof(Tip.TipID)))
			{
				GameObject tip = Make(id.ToString(), typeof(RectTransform));
				tip.AddComponent<Shown>();
				Place("Tip/" + id, tip);
			}

			// Logging in comes after the data and managers are reset, so what the login sets isn't
			// wiped by the reset.
			_gateway.LogIn();
		}

		public void Dispose()
		{
			// Tips are placed two frames after they come up.
			FrameLoop.Step();
			FrameLoop.Step();
			// Logging out before the handlers come off and the data are cleared.
			NetManager.Logout();
			if (_main != null)
			{
				// MainControl lives as long as the game and never leaves the net events; this
				// test's one is taken off them so later tests' errors don't reach it.
				NetBaseEvent<NetConnectEvent>.RemoveCallback(Handler<NetConnectEvent>("OnNetConnectEvent"));
				// Each handler is rebuilt from the method name; RemoveCallback matches it because
				// delegates over the same target and method compare equal.
				NetBaseEvent<NetConnectErrorEvent>.RemoveCallback(Handler<NetConnectErrorEvent>("OnNetConnectErrorEvent"));
				NetBaseEvent<Json>.RemoveCallback(Handler<Json>("OnNetSystemEvent"));
			}
			// Messages are cleared before the resources go, while their prefabs can still be
			// reached.
			MessageManager.ClearMessage();
			foreach (string path in _placed)
			{
				// Placing null under the path takes the asset off again.
				Resources.Place(path, null);
			}
			Datas.ExClear();
			// Children are collected first, since destroying them while enumerating the transform
			// would change the list being enumerated.
			List<Transform> added = new List<Transform>();
			foreach (Transform child in _canvas.transform)
			{
				if (!_before.Contains(child))
				{
					added.Add(child);
				}
			}
			added.ForEach(child => UnityEngine.Object.DestroyImmediate(child.gameObject));
			foreach (GameObject made in _made)
			{
				UnityEngine.Object.DestroyImmediate(made);
			}
			_gateway.Dispose();
		}

		private Action<T> Handler<T>(string method)
		{
			// Delegate.CreateDelegate binds the named instance method of _main; it throws if no
			// method with that name matches Action<T>.
			return (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), _main, method);
		}

		#region The server

		private void Reply(int rid, string data)
		{
			// The reply is queued for the request id and used when the game sends that id; queuing
			// it before the action keeps the request from waiting.
			_gateway.Reply(rid, 0, data);
		}

		/// <summary>
		/// The data of each command sent with the rid, in order.
		/// </summary>
		private List<string> Sent(int rid)
		{
			// An id never sent gives an empty list, which the tests assert with Assert.Empty.
			return _gateway.Sent(rid);
		}

		#endregion

		#region Helpers

		private GameObject Make(string name, params Type[] components)
		{
			// Components are passed to the constructor, so a RectTransform is there before any
			// later component is added.
			GameObject made = new GameObject(name, components);
			_made.Add(made);
			return made;
		}

		private static Text Label(GameObject parent, string name)
		{
			// The label is a RectTransform child named as given, so Transform.Find by path can
			// reach it.
			return Child(parent, name, typeof(RectTransform)).AddComponent<Text>();
		}

		private void Place(string path, UnityEngine.Object asset)
		{
			// Recorded so Dispose can place null under the same path; placing a path twice records
			// it twice.
			Resources.Place(path, asset);
			_placed.Add(path);
		}

		private static string Tip(GameObject owner, Tip.TipID id)
		{
			// Transform.Find with a bare name searches the direct children only, so a tip counts
			// only when it sits right under owner; no tip gives null.
			Transform tip = owner.transform.Find(id.ToString());
			return tip == null ? null : tip.GetComponent<Shown>().Text;
		}

		private static List<string> Messages()
		{
			// Reads element 0 of each window's content as the message text, in the order the
			// windows opened.
			return Window.Opened.ConvertAll(m => (string)m.Content[0]);
		}

		/// <summary>
		/// Starts the game's root object as the first scene does: waking, it sets up the settings,
		/// data, stages, messages and billing afresh (its analytics part is given after).
		/// </summary>
		private void StartMainControl()
		{
			// Made through Make, so Dispose destroys the root along with the other objects.
			GameObject root = Make("MainControl");
			_main = MainControlOn(root);
			root.SetActive(true);
			// Waking sets the messages up afresh, so the message parent is given again for
			// messages to come up under _messages, where the tests look for their Window.
			MessageManager.Initialize(_messages);
		}

		#endregion

		#region Top bar

		private static T Item<T>(GameObject bar, TopBarObj type) where T : BaseTopBarObj
		{
			// The child is named after its TopBarObj value, the name under which the bar's own
			// items are made.
			return Child(bar, type.ToString(), typeof(RectTransform)).AddComponent<T>();
		}

		/// <summary>
		/// Level table row 31 gives level 5 a food cap of 50, hence "30 / 50"; then Money 1200 to
		/// 1500 floats "+300", Food 30 to 55 floats "+25" and turns the count from white as it
		/// passes the cap, and DgScore 7 to 4 floats "-3" as a loss tip.
		/// </summary>
		[Fact]
		public void TheTopBarShowsThePlayersResourcesAndFollowsTheirChanges()
		{
			SBSettings.Level.SetData(Rows("{'31':{'id':31,'level_5':50}}"));
			Datas.UserData.Level = 5;
			Datas.UserData.Money = 1200;
			Datas.UserData.Food = 30;
			Datas.UserData.DgScore = 7;
			GameObject bar = Make("TopBar");
			TopBarMoneyObj money = Item<TopBarMoneyObj>(bar, TopBarObj.TopBarMoneyObj);
			money.Number = Label(money.gameObject, "Number");
			TopBarFoodObj food = Item<TopBarFoodObj>(bar, TopBarObj.TopBarFoodObj);
			food.EnergyNum = Label(food.gameObject, "Num");
			TopBarCollectObj score = Item<TopBarCollectObj>(bar, TopBarObj.TopBarCollectObj);
			score.DgScoreValue = Label(score.gameObject, "Value");
			ShellTopBar.Items = new[] { TopBarObj.TopBarMoneyObj, TopBarObj.TopBarFoodObj, TopBarObj.TopBarCollectObj };
			ShellTopBar top = bar.AddComponent<ShellTopBar>();

			// AwakeStage is what fills the items' labels from the data; before it the labels are
			// empty.
			top.AwakeStage();

			Assert.Equal("1200", money.Number.text);
			Assert.Equal("30 / 50", food.EnergyNum.text);
			Assert.Equal(Color.white, food.EnergyNum.color);
			Assert.Equal("7", score.DgScoreValue.text);

			// Each change shows the new value and floats the gain or the loss over its item.
			Datas.UserData.Money = 1500;
			Datas.UserData.Food = 55;
			Datas.UserData.DgScore = 4;
			Assert.Equal("1500", money.Number.text);
			Assert.Equal("+300", Tip(money.gameObject, global::Tip.TipID.TopTipAdd));
			Assert.Equal("55 / 50", food.EnergyNum.text);
			Assert.NotEqual(Color.white, food.EnergyNum.color);
			Assert.Equal("+25", Tip(food.gameObject, global::Tip.TipID.TopTipAdd));
			Assert.Equal("4", score.DgScoreValue.text);
			Assert.Equal("-3", Tip(score.gameObject, global::Tip.TipID.TopTipReduce));

			// Once the stage ends, the items no longer follow the data.
			top.EndStage();
			Datas.UserData.Money = 10;
			Assert.Equal("1500", money.Number.text);
		}

		/// <summary>
		/// Items asks for the return item twice: only one is made, loaded from its placed prefab,
		/// so the bar ends with two children, the return item and the teach item it already held.
		/// </summary>
		[Fact]
		public void TheTopBarHoldsOneItemOfEachTypeLoadsTheMissingFromTheirPrefabsAndShowsOnlyThoseAskedFor()
		{
			GameObject back = Make("TopBarReturnObj");
			back.AddComponent<TopBarReturnObj>();
			Place("TopBar/Prefab/TopBarReturnObj", back);
			GameObject bar = Make("TopBar");
			Item<TopBarTeachObj>(bar, TopBarObj.TopBarTeachObj);
			ShellTopBar.Items = new[] { TopBarObj.TopBarReturnObj, TopBarObj.TopBarTeachObj, TopBarObj.TopBarReturnObj };
			ShellTopBar top = bar.AddComponent<ShellTopBar>();

			BaseTopBarObj ret = top.GetTopBarObj(TopBarObj.TopBarReturnObj);
			BaseTopBarObj teach = top.GetTopBarObj(TopBarObj.TopBarTeachObj);
			Assert.Same(bar.transform, ret.transform.parent);
			Assert.Equal(2, bar.transform.childCount);
			Assert.Equal(TopBarObj.TopBarReturnObj, ret.Type);
			Assert.Equal(TopBarObj.TopBarTeachObj, teach.Type);
			// The gold item was never asked for, so GetTopBarObj gives null for it.
			Assert.Null(top.GetTopBarObj(TopBarObj.TopBarGoldObj));

			// Showing the teach and gold items turns the return item off and the teach item on;
			// the gold item, not held, has no effect.
			top.ShowTopBarObj(TopBarObj.TopBarTeachObj, TopBarObj.TopBarGoldObj);
			Assert.False(ret.gameObject.activeSelf);
			Assert.True(teach.gameObject.activeSelf);
			// default(TopBarObj) matches no held item, so every item is turned off.
			top.ShowTopBarObj(default(TopBarObj));
			Assert.False(teach.gameObject.activeSelf);
			Assert.False(ret.gameObject.activeSelf);

			// The return item's buttons reach the bar it sits in.
			top.ShowTopBarObj(TopBarObj.TopBarReturnObj);
			((TopBarReturnObj)ret).OnSendTopBarBack();
			((TopBarReturnObj)ret).OnSendTopBarHome();
			Assert.Equal(new[] { "back", "home" }, top.Pressed);

			// Once deleted, the teach item can no longer be found in the bar.
			top.DelectTopBarObj(TopBarObj.TopBarTeachObj);
			Assert.Null(top.GetTopBarObj(TopBarObj.TopBarTeachObj));
		}

		/// <summary>
		/// String 16038 formats the shortage message with the Basic name of row 30; the cost 5 is
		/// over the 4 jade held, so the cost is red, the click is swallowed and the message comes
		/// up.
		/// </summary>
		[Fact]
		public void ATokenButtonShowsItsJadeAndASpendButtonLetsAClickThroughOnlyWhenThePlayerCanPay()
		{
			SBSettings.String.SetData(Rows("{'16038':{'id':16038,'msg':'Not enough {0}'}}"));
			SBSettings.Basic.SetData(Rows("{'30':{'cn_name':'silver balls'}}"));
			GameObject token = Make("Jade2TokenBtn");
			Jade2TokenBtn jade = token.AddComponent<Jade2TokenBtn>();
			jade.UIToken = Label(token, "Token");
			Datas.UserData.Jade2 = 3;
			// The count is checked only after a frame has run.
			FrameLoop.Step();
			Assert.Equal("3", jade.UIToken.text);
			Datas.UserData.Jade2 = 4;
			Assert.Equal("4", jade.UIToken.text);

			GameObject buy = Make("Buy", typeof(RectTransform));
			SpendResourceButton button = buy.AddComponent<SpendResourceButton>();
			button.UICost = Label(buy, "Cost");
			int clicks = 0;
			button.onClick.AddListener(() => clicks++);
			button.SetType(UpdateUserData.Event.UpdateUserDataType.JADE2);
			// "x{0}" with cost 5 gives the "x5" shown.
			button.SetCost(5, "x{0}");

			Assert.Equal("x5", button.UICost.text);
			Assert.False(button.IsCanSpend());
			Assert.Equal(Color.red, button.UICost.color);
			button.OnPointerClick(new PointerEventData());
			Assert.Equal(0, clicks);
			Assert.Equal(new[] { "Not enough silver balls" }, Messages());

			// A change of the currency it spends recolours the cost; then the click goes through.
			Datas.UserData.Jade2 = 5;
			Assert.Equal(Color.white, button.UICost.color);
			button.OnPointerClick(new PointerEventData());
			Assert.Equal(1, clicks);
			// The button's click left the jade at 5: the click listener itself spends nothing.
			Assert.Equal("5", jade.UIToken.text);
		}

		#endregion

		#region Market and purchase

		/// <summary>
		/// Store item 10 restores 20 food for silver, five a day at a rising price; item 12 gives
		/// silver and is of another type.
		/// </summary>
		private static void GiveStore()
		{
			// Item 10 has five daily buys priced 100 to 300 and gives 20 with currency 2; item 12
			// has type 0, so a restore-food listing leaves it out; Level row 31 caps food at 50
			// for level 5.
			SBSettings.Store.SetData(Rows("{'10':{'id':10,'name':1,'description':2,'icon':'food','type':3,'currency':2,'count':5,'value':20,"
				+ "'price_1':100,'price_2':150,'price_3':200,'price_4':250,'price_5':300},"
				+ "'12':{'id':12,'name':1,'description':2,'icon':'silver','type':0,'currency':1,'count':0,'value':1000,'price_1':10}}"));
			SBSettings.StringStore.SetData(Rows("{'1':{'id':1,'msg':'Rations'},'2':{'id':2,'msg':'Twenty food'}}"));
			SBSettings.String.SetData(Rows("{'233':{'id':233,'msg':'Restore food'},'16074':{'id':16074,'msg':'Left: '},"
				+ "'16064':{'id':16064,'msg':'no limit'},'16075':{'id':16075,'msg':'Held: '}}"));
			// Basic rows 2 and 5 are the currencies that the replies' pay and get pairs name by
			// id.
			SBSettings.Basic.SetData(Rows("{'2':{'cn_name':'Silver'},'5':{'cn_name':'Food'}}"));
			SBSettings.Level.SetData(Rows("{'31':{'id':31,'level_5':50}}"));
		}

		/// <summary>
		/// The market popup's prefab: its rows share one set of parts, as the clones of a prefab
		/// built here do.
		/// </summary>
		private SimpleMarket MarketPrefab()
		{
			// StoreItemSource is a separate root object, so each row cloned from it gets its own
			// parts.
			GameObject prefab = Make("SimpleMarket", typeof(RectTransform));
			SimpleMarket market = prefab.AddComponent<SimpleMarket>();
			market.Content = Child(prefab, "Content", typeof(RectTransform), typeof(Animation));
			market.UITitle = Label(prefab, "Title");
			market.UIGold = Label(prefab, "Gold");
			market.UIMoney = Label(prefab, "Money");
			GameObject row = Make("StoreItem", typeof(RectTransform));
			StoreItemObj item = row.AddComponent<StoreItemObj>();
			item.UIName = Label(row, "Name");
			item.UIDescription = Label(row, "Description");
			item.UICurrency = Child(row, "Currency", typeof(RectTransform)).AddComponent<Image>();
			item.CurrencySource = new[] { new Sprite(), new Sprite() };
			item.UIPrompt = Label(row, "Prompt");
			item.UISoldOut = Label(row, "SoldOut");
			item.UIUseBtn = Child(row, "Use", typeof(RectTransform)).AddComponent<Button>();
			GameObject buy = Child(row, "Buy", typeof(RectTransform));
			item.UIBuyBtn = buy.AddComponent<SpendResourceButton>();
			item.UIBuyBtn.UICost = Label(buy, "Cost");
			market.StoreItemSource = row;
			// Placed under the stage's name in the folder mapped to SimpleMarket.
			Place("Prefab/Stage/SimpleMarket", prefab);
			return market;
		}

		/// <summary>
		/// The store reply gives item 10 an inventory of 3 of 5, so two were bought and the third
		/// price, 200, shows; the buy reply says 250 silver was paid and 20 food got, so Money goes
		/// 1000 to 750 and Food 10 to 30, and with 2 left the fourth price, 250, shows.
		/// </summary>
		[Fact]
		public void TheMarketListsTheItemsOfATypeAndBuyingOneSpendsTheSilverForTheGoods()
		{
			StartMainControl();
			GiveStore();
			MarketPrefab();
			Datas.UserData.Level = 5;
			Datas.UserData.Money = 1000;
			Datas.UserData.Food = 10;
			Datas.LoginData.IsSkipConfirm = true;
			// Replies are queued for both requests before the market opens.
			Reply(100, "{'10':{'inventory':3,'mount':0}}".Replace('\'', '"'));
			Reply(101, "{'item':{'10':{'inventory':2}},'pay':[[2,-250]],'get':[[5,20]]}".Replace('\'', '"'));

			Run(SimpleMarket.ShowByStoreType(StoreType.RESTORE_FOOD));
			Settle(() => StageManager.HasStage(SID.SimpleMarket) && StageManager.GetStage(SID.SimpleMarket).gameObject.activeSelf);

			SimpleMarket market = (SimpleMarket)StageManager.GetStage(SID.SimpleMarket);
			// Only item 10 is asked for, as item 12 is of another type.
			Assert.Equal(new[] { "{\"list\":[10]}" }, Sent(100));
			Assert.Equal("Restore food", market.UITitle.text);
			Assert.Equal("1000", market.UIMoney.text);
			StoreItemObj shown = Assert.Single(market.Content.GetComponentsInChildren<StoreItemObj>(true));
			Assert.Equal(10, shown.Info.Id);
			Assert.Equal("Rations", shown.UIName.text);
			Assert.Equal("Left: 3", shown.UIPrompt.text);
			// Two of five bought today: the third buy costs the third price.
			Assert.Equal("200", shown.UIBuyBtn.UICost.text);
			Assert.True(shown.UIBuyBtn.interactable);

			shown.OnBuy();
			// The send and the food are waited for first, then the row's inventory separately.
			Settle(() => Sent(101).Count == 1 && Datas.UserData.Food == 30);
			Settle(() => shown.Info.Inventory == 2);

			Assert.Equal("{\"id\":10}", Sent(101)[0]);
			// Money follows the server's pay of 250, not the 200 shown before the buy.
			Assert.Equal(750, Datas.UserData.Money);
			Assert.Equal("Left: 2", shown.UIPrompt.text);
			Assert.Equal("250", shown.UIBuyBtn.UICost.text);
		}

		/// <summary>
		/// With 1 of 5 left, four were bought and the fifth price, 300, shows; 40 food plus 20
		/// would be 60 against a cap of 50, so a question from string 17619 comes up even with
		/// IsSkipConfirm set, and nothing is sent until yes is pressed.
		/// </summary>
		[Fact]
		public void AStoreRowAsksFirstWhenTheGoodsWouldFillPastTheCapAndASoldOutRowCannotBeBought()
		{
			StartMainControl();
			GiveStore();
			StoreItemObj row = MarketPrefab().StoreItemSource.GetComponent<StoreItemObj>();
			SBSettings.String.SetData(Rows("{'17619':{'id':17619,'msg':'{1} of {2} {3}?'},'16074':{'id':16074,'msg':'Left: '}}"));
			Datas.UserData.Level = 5;
			Datas.UserData.Money = 1000;
			Datas.UserData.Food = 40;
			Datas.LoginData.IsSkipConfirm = true;
			// Built by hand from id 10 and fed to the row directly, with no market stage open.
			StoreItem item = new StoreItem(10);
			item.SetData(Json.Parse("{\"inventory\":1,\"mount\":0}"));
			row.ResetCard(item);
			Assert.Equal("300", row.UIBuyBtn.UICost.text);

			// 40 food and 20 more pass the cap of 50: the player is asked, and buys on yes.
			row.OnBuy();
			Assert.Equal(new[] { "60 of 50 Rations?" }, Messages());
			Assert.Empty(Sent(101));
			// The reply is queued after the question comes up but before yes, so the buy request
			// finds it.
			Reply(101, "{'item':{'10':{'inventory':0}},'pay':[[2,-300]],'get':[[5,20]]}".Replace('\'', '"'));
			_messages.GetComponentInChildren<Window>().OnEnter();
			Settle(() => item.Inventory == 0);
			Assert.Single(Sent(101));

			// An inventory of 0 turns the row sold out: buy off, sold-out label on, prompt hidden.
			Assert.False(row.UIBuyBtn.interactable);
			Assert.True(row.UISoldOut.gameObject.activeSelf);
			Assert.False(row.UIPrompt.gameObject.activeSelf);
		}

		private NetLoadMaskObj MaskObj()
		{
			GameObject holder = Make("NetLoadMask");
			// The object is inactive while the component is added and its parts set, so its waking
			// sees AlphaMask and BallMask already assigned.
			holder.SetActive(false);
			NetLoadMaskObj mask = holder.AddComponent<NetLoadMaskObj>();
			mask.AlphaMask = Child(holder, "Alpha", typeof(RectTransform), typeof(Image));
			mask.BallMask = Child(holder, "Ball", typeof(RectTransform));
			holder.SetActive(true);
			return mask;
		}

		/// <summary>
		/// The menu offers the month card (product 1) and 100 gold (product 2, with its bonus).
		/// </summary>
		private void GivePurchases()
		{
			// Product 1 is type 0 and product 2 type 1; the tests expect these to come up as VIP
			// and GOLD.
			SBSettings.Purchase.SetData(Rows("{'1':{'id':1,'product_id':'vip_month','type':0,'price':90},"
				+ "'2':{'id':2,'product_id':'gold_100','type':1,'price':30}}"));
			// Answers the menu's request on 731; with this reply the tests find product 2 marked
			// IsBonus.
			Reply(731, "{\"1\":[0],\"2\":[1]}");
		}

		/// <summary>
		/// With IAPManager.Initialize() given no argument, a purchase raises the mask to 1 and
		/// drops it to 0 again, yet nothing is sent on 732, gold stays 5 and the bonus stays.
		/// </summary>
		[Fact]
		public void ThePurchaseMenuBuysThroughTheStoreAndAPurchaseTheBillingLeavesUnpaidIsNotMade()
		{
			Routines.ForgetPayments();
			IAPManager.Initialize();
			NetLoadMaskObj mask = MaskObj();
			GivePurchases();
			MenuPrefab();
			Datas.UserData.Gold = 5;

			Run(InAppPurchaseMenu.Show());
			Settle(() => StageManager.HasStage(SID.InAppPurchaseMenu) && mask.MaskCount == 0);
			Assert.Single(Sent(731));
			InAppPurchaseMenu menu = (InAppPurchaseMenu)StageManager.GetStage(SID.InAppPurchaseMenu);
			// The hot button is named "Hot", so the other PurchaseBtnObj is the grid's gold
			// button.
			PurchaseBtnObj gold = Assert.Single(menu.GetComponentsInChildren<PurchaseBtnObj>(true), b => b.name != "Hot");

			gold.OnSendPurchase();
			Assert.Equal(1, mask.MaskCount);
			Settle(() => mask.MaskCount == 0);

			Assert.Empty(Sent(732));
			Assert.Equal(5, Datas.UserData.Gold);
			Assert.True(gold.Info.IsBonus);
		}

		/// <summary>
		/// The purchase menu's prefab: the month card at the top and a grid of gold buttons.
		/// </summary>
		private InAppPurchaseMenu MenuPrefab()
		{
			GameObject prefab = Make("InAppPurchaseMenu", typeof(RectTransform));
			InAppPurchaseMenu menu = prefab.AddComponent<InAppPurchaseMenu>();
			menu.UIPurchaseTitle = Label(prefab, "Title");
			menu.RemainTimeTxt = Label(prefab, "RemainTime");
			menu.GoldNum = Label(prefab, "GoldNum");
			// The hot button's Content label and its Button_Receive with tx, Text and Image
			// children are made so those names exist inside the prefab.
			GameObject hot = Child(prefab, "Hot", typeof(RectTransform));
			menu.HotPurchase = hot.AddComponent<PurchaseBtnObj>();
			Label(hot, "Content");
			GameObject receive = Child(hot, "Button_Receive", typeof(RectTransform), typeof(Button));
			Child(receive, "tx");
			Child(receive, "Text");
			Child(receive, "Image");
			// Nested Content, ScrollPurchasePanel and content objects are made so that path exists
			// in the prefab.
			Child(Child(Child(prefab, "Content", typeof(RectTransform)), "ScrollPurchasePanel", typeof(RectTransform)), "content", typeof(RectTransform));
			GameObject gold = Make("PurchaseBtn", typeof(RectTransform));
			PurchaseBtnObj button = gold.AddComponent<PurchaseBtnObj>();
			button.UIPurchaseName = Label(gold, "Name");
			button.UIPurchaseContent = Label(gold, "Content");
			button.UICost = Label(gold, "Cost");
			button.BonusIcon = Child(gold, "Bonus");
			menu.PurchaseBtnSource = gold;
			Place("Prefab/Stage/InAppPurchaseMenu", prefab);
			return menu;
		}

		/// <summary>
		/// With IAPManager.Initialize(true), the gold purchase sends a receipt on 732; the reply
		/// [[1,100]] adds 100 to the 5 gold held, giving 105, ends the bonus and opens the draw
		/// reward panel with one gold item of 100.
		/// </summary>
		[Fact]
		public void APaidPurchaseSendsItsReceiptAndTheGoldTheServerGivesArrivesAndEndsTheBonus()
		{
			Routines.ForgetPayments();
			IAPManager.Initialize(true);
			NetLoadMaskObj mask = MaskObj();
			GivePurchases();
			SBSettings.String.SetData(Rows("{'1':{'id':1,'msg':'Month card'},'2':{'id':2,'msg':'100 gold'}}"));
			MenuPrefab();
			GameObject reward = Make("DrawRewardPanel");
			reward.AddComponent<Panel>();
			Place("Prefab/Stage/DrawRewardPanel", reward);
			Datas.UserData.Gold = 5;
			// Queued before the purchase so the receipt request finds its answer.
			Reply(732, "[[1,100]]");

			Run(InAppPurchaseMenu.Show());
			Settle(() => StageManager.HasStage(SID.InAppPurchaseMenu) && mask.MaskCount == 0);
			InAppPurchaseMenu menu = (InAppPurchaseMenu)StageManager.GetStage(SID.InAppPurchaseMenu);
			PurchaseBtnObj gold = Assert.Single(menu.GetComponentsInChildren<PurchaseBtnObj>(true), b => b.name != "Hot");
			Assert.True(gold.Info.IsBonus);
			Assert.Equal(PurchaseType.GOLD, gold.Info.Type);
			Assert.Equal(PurchaseType.VIP, menu.HotPurchase.Info.Type);

			gold.OnSendPurchase();
			Settle(() => Sent(732).Count == 1 && Datas.UserData.Gold == 105);

			Assert.Equal("{\"t\":1,\"c\":{\"data\":\"\",\"signature\":\"\"}}", Sent(732)[0]);
			Assert.False(gold.Info.IsBonus);
			Assert.Equal("105", menu.GoldNum.text);
			Settle(() => StageManager.HasStage(SID.DrawRewardPanel));
			// The panel's first show parameter is the array of drawn items.
			IResourceItem[] drawn = (IResourceItem[])((Panel)StageManager.GetStage(SID.DrawRewardPanel)).Shown[0];
			Assert.Equal(ResourceItemType.GOLD, Assert.Single(drawn).ResourceType);
			Assert.Equal(100, drawn[0].Count);
		}

		#endregion

		#region Tips and the guide

		/// <summary>
		/// A gain of 30 and a loss of 12 come up as an add tip and a reduce tip under the holder;
		/// the zero change brings no tip, so the holder has two children.
		/// </summary>
		[Fact]
		public void ATipComesUpAsItsKindAndAGainOrALossShowsItsSign()
		{
			GameObject holder = Make("Holder", typeof(RectTransform));

			TipManager.ShowResourceTip(30, Vector3.zero, true, holder);
			TipManager.ShowResourceTip(-12, Vector3.zero, true, holder);
			TipManager.ShowResourceTip(0, Vector3.zero, true, holder);
			Assert.Equal("+30", Tip(holder, global::Tip.TipID.TopTipAdd));
			Assert.Equal("-12", Tip(holder, global::Tip.TipID.TopTipReduce));
			Assert.Equal(2, holder.transform.childCount);

			// The shared tip is kept for another tip of its kind and replaced by one of another.
			TipManager.ShowTip(global::Tip.TipID.NormalTip, "Gold: 5", Vector3.zero);
			// A tip with no owner comes up on the canvas.
			Shown first = _canvas.transform.Find("NormalTip").GetComponent<Shown>();
			TipManager.ShowTip(global::Tip.TipID.NormalTip, "Gold: 6", Vector3.zero);
			Assert.Same(first, _canvas.transform.Find("NormalTip").GetComponent<Shown>());
			Assert.Equal("Gold: 6", first.Text);
			TipManager.updateTip("Gold: 7");
			Assert.Equal("Gold: 7", first.Text);
			TipManager.ShowTip(global::Tip.TipID.ItemTip, "Rations", Vector3.zero);
			// The replaced tip is destroyed by the next frame; Unity's == null then holds for the
			// destroyed component.
			FrameLoop.Step();
			Assert.True(first == null);
			Assert.Equal("Rations", Tip(_canvas, global::Tip.TipID.ItemTip));

			// A tip aimed at a hidden object does not come up.
			holder.SetActive(false);
			// The ItemTip shown before still holds "Rations", so the hidden owner's tip took
			// nothing away.
			TipManager.ShowTip(global::Tip.TipID.NormalTip, "Hidden", Vector3.zero, holder);
			Assert.Equal("Rations", Tip(_canvas, global::Tip.TipID.ItemTip));

			// A tip, 100 high with its pivot at its top, asked for at the 600 high canvas's lower
			// edge, is raised to show whole above the 10 unit margin.
			RectTransform canvas = _canvas.GetComponent<RectTransform>();
			Vector2 size = canvas.sizeDelta;
			// The canvas's size is set for this check and given back right after.
			canvas.sizeDelta = new Vector2(800, 600);
			GameObject low = Make("Low", typeof(RectTransform));
			TipManager.ShowNewTip(global::Tip.TipID.ItemTipAdd, "Low", new Vector3(0, -295, 0), low);
			// Three frames cover the two frames after which tips are placed.
			FrameLoop.Step();
			FrameLoop.Step();
			FrameLoop.Step();
			canvas.sizeDelta = size;
			// The canvas's lower edge is at -300 and the margin raises the tip's bottom to -290;
			// with the pivot at the top of a 100 high tip, the top lands at -190.
			Assert.Equal(-190f, low.transform.Find("ItemTipAdd").position.y);
		}

		/// <summary>
		/// This test's own NormalTip prefab and a TipMask2 are placed under the same paths the
		/// constructor filled, replacing the Shown tip for that id.
		/// </summary>
		[Fact]
		public void HidingATextTipTellsItsListenersAndATextTipBreaksItsLinesCountingAHanCharacterAsTwo()
		{
			GameObject prefab = Make("NormalTip", typeof(RectTransform), typeof(Animator));
			TextTipController text = prefab.AddComponent<TextTipController>();
			text.TipText = Label(prefab, "Text");
			Place("Tip/NormalTip", prefab);
			Place("Tip/TipMask2", Make("TipMask2"));

			// Lines break at a width of 40: 20 Han characters count 40, leaving 5 for the next
			// line, and 45 letters break into 40 and 5.
			TipManager.ShowTip(global::Tip.TipID.NormalTip, new string('糧', 25) + "\n" + new string('a', 45), Vector3.zero);
			TextTipController shown = _canvas.transform.Find("NormalTip").GetComponent<TextTipController>();
			Assert.Equal(new string('糧', 20) + Environment.NewLine + new string('糧', 5) + Environment.NewLine
				+ new string('a', 40) + Environment.NewLine + new string('a', 5), shown.TipText.text);
			// Either name is accepted, as the mask may come up as a clone or by its own name.
			Assert.NotNull(_canvas.transform.Find("TipMask2(Clone)") ?? _canvas.transform.Find("TipMask2"));

			int heard = 0;
			Action<object[]> listener = x => heard++;
			// The listener is removed again before the assert, so later tests' tips don't reach
			// it.
			TipManager.TipDataEvents.AddCallback(TipDataType.UDPATE, listener);
			TipManager.HideTip();
			TipManager.TipDataEvents.RemoveCallback(TipDataType.UDPATE, listener);
			Assert.Equal(1, heard);
		}

		/// <summary>
		/// Twelve rewards come up as eight reward rows and a ninth row counting all twelve with
		/// string 2109; a gain row uses ItemTipAdd and a loss row ItemTipReduce.
		/// </summary>
		[Fact]
		public void AServerRewardListShowsAtMostNineRowsTheLastOneCountingThemAll()
		{
			SBSettings.Basic.SetData(Rows("{'2':{'cn_name':'Silver'}}"));
			SBSettings.String.SetData(Rows("{'2109':{'id':2109,'msg':'{1} rewards in all'}}"));
			Json rewards = Json.Parse("[[2,100],[2,-5],[2,1],[2,1],[2,1],[2,1],[2,1],[2,1],[2,1],[2,1],[2,1],[2,1]]");

			TipManager.ShowComplexItemTip(rewards);

			List<string> rows = new List<string>();
			// Read in hierarchy order, including inactive tips, so rows[0] is the first reward
			// shown.
			foreach (Shown tip in _canvas.GetComponentsInChildren<Shown>(true))
			{
				rows.Add(tip.name + " " + tip.Text);
			}
			Assert.Equal(9, rows.Count);
			Assert.Equal("ItemTipAdd Silver+100", rows[0]);
			Assert.Equal("ItemTipReduce Silver-5", rows[1]);
			Assert.Equal("ItemTipAdd 12 rewards in all", rows[8]);
		}

		/// <summary>
		/// The missions' texts: mission 101 is the door, 106 the season.
		/// </summary>
		private static void GiveMissions()
		{
			SBSettings.String.SetData(Rows("{'30040':{'id':30040,'msg':'Mission {1} done.'},'30041':{'id':30041,'msg':'door'},"
				+ "'30046':{'id':30046,'msg':'season'},'30031':{'id':30031,'msg':' Back to the menu?'},"
				+ "'30030':{'id':30030,'msg':'All missions done!'}}"));
			// An empty NewbieState means no tutorial step is saved yet.
			Datas.UserData.NewbieState = new Json();
		}

		/// <summary>
		/// Saving DOOR_EXPLAIN sends "10" on 152; a finished mission counts only when it is the
		/// current one, so MISSION_MAP sends and shows nothing, while MISSION_DOOR sends "101" and
		/// shows string 30040 with the mission's name and 30031 appended.
		/// </summary>
		[Fact]
		public void TheGuideSavesEachStepWithTheServerAndAFinishedMissionIsToldAndSaved()
		{
			GiveMissions();

			Run(GuideController.GoToSaveFlag(TutorialStep.DOOR_EXPLAIN));
			Assert.Equal(new[] { "10" }, Sent(152));
			Assert.True(Datas.UserData.hasTutorialStep(TutorialStep.DOOR_EXPLAIN));

			// Only the player's current mission counts.
			Datas.UserData.GuideMissionStep = TutorialStep.MISSION_DOOR;
			GuideMission.checkGuideMisstion(TutorialStep.MISSION_MAP, false);
			Assert.Empty(Messages());
			GuideMission.checkGuideMisstion(TutorialStep.MISSION_DOOR, false);
			Settle(() => Datas.UserData.hasTutorialStep(TutorialStep.MISSION_DOOR));

			Assert.Equal(new[] { "10", "101" }, Sent(152));
			Assert.Equal(new[] { "Mission door done. Back to the menu?" }, Messages());
		}

		/// <summary>
		/// Finishing the season mission saves "106" and then "107" for all done, and shows two
		/// messages; checking it again once both are closed sends nothing more and shows nothing
		/// more.
		/// </summary>
		[Fact]
		public void TheLastMissionAlsoSavesThatAllAreDoneAndIsToldOnlyOnce()
		{
			GiveMissions();
			Datas.UserData.GuideMissionStep = TutorialStep.MISSION_SEASON;

			GuideMission.checkGuideMisstion(TutorialStep.MISSION_SEASON, false);
			Settle(() => Datas.UserData.hasTutorialStep(TutorialStep.MISSION_COMPLETE));
			// Each press of yes is followed by a frame so the message can close before the next is
			// pressed.
			_messages.GetComponentInChildren<Window>().OnEnter();
			FrameLoop.Step();
			_messages.GetComponentInChildren<Window>().OnEnter();
			FrameLoop.Step();
			GuideMission.checkGuideMisstion(TutorialStep.MISSION_SEASON, false);

			Assert.Equal(new[] { "Mission season done.", "All missions done!" }, Messages());
			// RunUntil gives false when the condition fails to hold within half a second, so no
			// third save was sent.
			Assert.False(FrameLoop.RunUntil(() => Sent(152).Count > 2, 0.5f));
			Assert.Equal(new[] { "106", "107" }, Sent(152));
		}

		#endregion

		#region Atari

		private static Text[] Labels(GameObject parent, string name, int count)
		{
			Text[] labels = new Text[count];
			for (int i = 0; i < count; i++)
			{
				// Each label is named with its index appended, so the names stay distinct.
				labels[i] = Label(parent, name + i);
			}
			return labels;
		}

		/// <summary>
		/// The atari board: card counts and scores, attempts, chests and the event points; its
		/// bases are left out.
		/// </summary>
		private static AtariUI Board(GameObject parent)
		{
			GameObject holder = Child(parent, "UI", typeof(RectTransform));
			AtariUI ui = holder.AddComponent<AtariUI>();
			// Four card slots, each with a count and a score label.
			ui.CardItems = new AtariUI.ScoreItem[4];
			for (int i = 0; i < 4; i++)
			{
				ui.CardItems[i] = new AtariUI.ScoreItem { TxCount = Label(holder, "Count" + i), TxScore = Label(holder, "Score" + i) };
			}
			ui.TxTotalScore = Label(holder, "Total");
			ui.TxTimes = Label(holder, "Times");
			ui.TxTreasureCounts = Labels(holder, "Treasure", 4);
			// The bag bases are an empty array while four base sprites are given.
			ui.Bags = new AtariUI.BagStruct { Base = new AtariBag[0], ImgBase = new Sprite[4] };
			// Six point sprites and 48 point images, each image a child of its own.
			ui.Event = new AtariUI.EventStruct { ImgPoints = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() }, Points = new Image[48] };
			for (int i = 0; i < ui.Event.Points.Length; i++)
			{
				ui.Event.Points[i] = Child(holder, "Point" + i, typeof(RectTransform)).AddComponent<Image>();
			}
			ui.BtnFight = Child(holder, "Fight", typeof(RectTransform)).AddComponent<ButtonEx2>();
			ui.BtnTripleFight = Child(holder, "Triple", typeof(RectTransform)).AddComponent<ButtonEx2>();
			ui.BtnGet = Child(holder, "Get", typeof(RectTransform)).AddComponent<ButtonEx2>();
			return ui;
		}

		/// <summary>
		/// Const rows 6500 to 6503 give the card points; the board reply has four attempts and one
		/// chest in slot 1, and the chest reply grants 300 silver, taking Money from 100 to 400,
		/// and swaps the bag events for four ones.
		/// </summary>
		[Fact]
		public void AnExpiredAtariBoardIsFetchedAgainAndItsRewardStepOpensTheChestThatGrantsTheReward()
		{
			SBSettings.Const.SetData(Rows("{'6500':{'id':6500,'value':40},'6501':{'id':6501,'value':30},'6502':{'id':6502,'value':20},'6503':{'id':6503,'value':10}}"));
			Datas.UserData.Money = 100;
			Reply(372, "{'times':4,'status':1,'cards':[1,2,3,4],'rewards':[0,1,0,0],'events':{'bag':[1,2,3,4],'frames':{'5':1}},'alive':60}".Replace('\'', '"'));
			Reply(374, "{'type':3,'rewards':[[2,300]],'next_events':{'bag':[1,1,1,1],'frames':{}}}".Replace('\'', '"'));
			GameObject stage = Make("AtariController", typeof(RectTransform));
			AtariController atari = stage.AddComponent<AtariController>();
			atari.UI = Board(stage);
			atari.UIMask = Child(stage, "Mask");
			GameObject top = Make("AtariTopBar");
			top.AddComponent<Panel>();
			atari.TopBar = new PrefabAndContainer { Prefab = top, Container = Child(stage, "Top") };
			atari.ExplainMsg = new PrefabAndContainer { Prefab = Make("Explain"), Container = Child(stage, "ExplainHolder") };
			GameObject chest = Make("TreasureMsg");
			// The chest prefab is made inactive before its AtariTreasureMsg is added, so it
			// doesn't wake while its parts are still unset.
			chest.SetActive(false);
			AtariTreasureMsg treasure = chest.AddComponent<AtariTreasureMsg>();
			treasure.MainAnimator = Child(chest, "Animator").AddComponent<Animator>();
			treasure.TxTitle = Label(chest, "Title");
			treasure.RewardContainer = Child(chest, "Rewards");
			GameObject card = Make("CountableItemBigCard", typeof(RectTransform));
			card.AddComponent<CountableItemMediumCard>();
			// The card prefab under the big card path holds a CountableItemMediumCard.
			Place("ResourceItem/BCard/CountableItemBigCard", card);
			atari.TreasureMsg = new PrefabAndContainer { Prefab = chest, Container = Child(stage, "TreasureHolder") };

			Run(atari.ShowStage(SID.NONE, null));
			// The chest opening and the silver arriving are waited for together.
			Settle(() => atari.TreasureMsg.IsOpening && Datas.UserData.Money == 400);

			// 1x10 + 2x20 + 3x30 + 4x40 points; four attempts allow both fights.
			Assert.Single(Sent(372));
			Assert.Equal("300", atari.UI.TxTotalScore.text);
			Assert.Equal("4", atari.UI.TxTimes.text);
			Assert.True(atari.UI.BtnTripleFight.interactable);
			Assert.Equal("x 1", atari.UI.TxTreasureCounts[1].text);
			Assert.Single(Sent(374));
			Assert.Equal("銀寶箱", atari.TreasureMsg.Container.GetComponentInChildren<AtariTreasureMsg>().TxTitle.text);
			Assert.Equal(AtariStatus.Fight, Datas.AtariData.StatusData.Status);
			Assert.Equal(new[] { 1, 1, 1, 1 }, Array.ConvertAll(Datas.AtariData.StatusData.Events.Bag, b => (int)b));

			// The last chest closes its window; the board then offers nothing more to take.
			atari.TreasureMsg.Container.GetComponentInChildren<AtariTreasureMsg>().GetNextRewardOrClose();
			Settle(() => !atari.TreasureMsg.IsOpening);
			FrameLoop.Step();
			Assert.False(atari.UI.BtnGet.interactable);
			// Closing the chest does not fetch the board again.
			Assert.Single(Sent(372));
		}

		#endregion

		#region Login reward

		/// <summary>
		/// The login reward panel's prefab: a week of day slots, today's and the streak's rewards.
		/// </summary>
		private LoginRewardPanel CalendarPrefab()
		{
			GameObject prefab = Make("LoginRewardPanel", typeof(RectTransform));
			LoginRewardPanel panel = prefab.AddComponent<LoginRewardPanel>();
			panel.UIWeek = Label(prefab, "Week");
			panel.UIRewardTip = Label(prefab, "Tip");
			// Day slots are cloned into this container; the test reads them back from it.
			panel.UIItemContainer = Child(prefab, "Days", typeof(RectTransform));
			panel.UINextWeek = Child(prefab, "Next");
			panel.UIPrevWeek = Child(prefab, "Prev");
			panel.UISelectedWeek = Child(prefab, "Selected", typeof(RectTransform));
			panel.UITodayItemContainer = Child(prefab, "Today", typeof(RectTransform));
			panel.UITodayName = Label(prefab, "TodayName");
			panel.UITodayEffect = Child(prefab, "TodayEffect", typeof(Animator));
			panel.UIKeepItemContainer = Child(prefab, "Keep", typeof(RectTransform));
			panel.UIKeepName = Label(prefab, "KeepName");
			panel.UIKeepEffect = Child(prefab, "KeepEffect", typeof(Animator));
			// The day slot prefab is its own root object with the Receive and Parent parts.
			GameObject day = Make("LoginAward", typeof(RectTransform));
			LoginRewardItem item = day.AddComponent<LoginRewardItem>();
			item.UIReceive = Child(day, "Receive", typeof(Animator));
			item.UIParent = Child(day, "Parent", typeof(RectTransform));
			panel.LoginAward = day;
			Place("Prefab/Stage/LoginRewardPanel", prefab);

			GameObject board = Make("ResourceItemBoard", typeof(RectTransform));
			ResourceItemBoard boardItem = board.AddComponent<ResourceItemBoard>();
			boardItem.UIIcon = Child(board, "Icon", typeof(RectTransform));
			GameObject img = Child(board, "img");
			Child(img, "bg_red");
			Child(img, "bg_black");
			// The board prefab goes under ResourceItemBoard.PrefabeURL, with the img, bg_red and
			// bg_black children made so those names exist.
			Place(ResourceItemBoard.PrefabeURL, board);
			GameObject icon = Make("CountableItemIcon", typeof(RectTransform), typeof(Image));
			icon.AddComponent<CountableItemIcon>();
			Place("ResourceItem/Icon/CountableItemIcon", icon);
			return panel;
		}

		/// <summary>
		/// Sign-in row 4 uses sub table 7, whose days 8 to 14 each give package 902; the reply puts
		/// today at day 10, so days[2] is today and days[1] is received; the grant of 500 silver
		/// takes Money from 20 to 520, and the panel stays open until OnClose.
		/// </summary>
		[Fact]
		public void TheLoginRewardPanelShowsTheWeekOfTodayAndGrantsTodaysReward()
		{
			StartMainControl();
			NetLoadMaskObj mask = MaskObj();
			CalendarPrefab();
			SBSettings.String.SetData(Rows("{'60501':{'id':60501,'msg':'Week {0}'},'60502':{'id':60502,'msg':'Day {0}'},"
				+ "'60503':{'id':60503,'msg':'Take it today'},'60504':{'id':60504,'msg':'Come back tomorrow'}}"));
			SBSettings.Basic.SetData(Rows("{'2':{'cn_name':'Silver'}}"));
			SBSettings.SignInReward.SetData(Rows("{'4':{'id':4,'sub_id':7,'items_1':900,'items_2':901}}"));
			SBSettings.SubSignInReward.SetData(Rows("{'7':{'id':7,'day_8':902,'day_9':902,'day_10':902,'day_11':902,'day_12':902,'day_13':902,'day_14':902}}"));
			SBSettings.PackageForm.SetData(Rows("{'900':{'id':900,'type_1':2,'quantity_1':1000},'901':{'id':901,'type_1':2,'quantity_1':500},"
				+ "'902':{'id':902,'type_1':2,'quantity_1':100}}"));
			SBSettings.Adviser.SetData(Rows("{'0':{'pic_path':'adviser'}}"));
			Datas.UserData.Money = 20;
			AllBuildStatus.ReceiveReward.Value = true;
			// Month 4, day 10: today's reward is there to take.
			Reply(391, "{\"month\":[4,10,1],\"serial\":0,\"get\":[[2,500]]}");

			bool closed = false;
			// Then sets closed only after the Show coroutine has finished.
			CoroutineEx.StartCoroutine(Then(LoginRewardPanel.Show(), () => closed = true));
			Settle(() => StageManager.HasStage(SID.LoginRewardPanel));
			LoginRewardPanel panel = (LoginRewardPanel)StageManager.GetStage(SID.LoginRewardPanel);
			LoginRewardItem[] days = panel.UIItemContainer.GetComponentsInChildren<LoginRewardItem>(true);

			Assert.Single(Sent(391));
			Assert.Equal("Week 二", panel.UIWeek.text);
			Assert.Equal(7, days.Length);
			Assert.True(days[1].Info.Received);
			Assert.True(days[2].Info.Selected);
			Assert.False(days[2].Info.Received);
			Assert.False(days[6].Info.ShowArrow);

			// Once granted, the reward is cleared and the tip reads string 60504.
			Settle(() => Datas.UserData.Money == 520);
			Assert.False(Datas.LoginRewardData.CanGetReward);
			Assert.Null(Datas.LoginRewardData.Reward);
			Assert.Equal("Come back tomorrow", panel.UIRewardTip.text);
			Assert.False(closed);

			// The panel stays until the player closes it.
			Settle(() => mask.MaskCount == 0);
			FrameLoop.Step();
			Assert.False(closed);
			// Money stays at 520 after closing: the reward is not granted twice.
			StageManager.GetStage(SID.LoginRewardPanel).GetComponent<LoginRewardPanel>().OnClose();
			Settle(() => closed);
			Assert.Equal(520, Datas.UserData.Money);
		}

		#endregion

		#region Main menu and settings

		/// <summary>
		/// The main menu as the Main scene holds it under the canvas, its war map and guide layer
		/// left out; the scene is loaded and the menu is bound as its stage.
		/// </summary>
		private MainMenuController MainMenu()
		{
			// Made under the canvas after the test starts, so Dispose takes it off again.
			GameObject menu = Child(_canvas, "MainMenuController", typeof(RectTransform));
			Child(Child(menu, "ScrollBackground"), "content");
			MainMenuController controller = menu.AddComponent<MainMenuController>();
			// The player is past every mission, so no mission bubble is shown.
			controller.GuidePopList = new GameObject[0];
			// The war stage is a plain BaseStage bound by hand; the guide child is made but not
			// bound.
			StageManager.BindStage(SID.WarController, Child(_canvas, "WarController").AddComponent<BaseStage>());
			Child(_canvas, "GuideController").AddComponent<BaseStage>();
			// The Main scene is loaded before the menu is bound as the MainMenuController stage.
			Application.LoadLevel("Main");
			StageManager.BindStage(SID.MainMenuController);
			return controller;
		}

		/// <summary>
		/// A currency button's prefab: its count and its selection frame, off.
		/// </summary>
		private GameObject Token<T>() where T : BaseTokenBtn
		{
			GameObject token = Make(typeof(T).Name, typeof(RectTransform));
			T button = token.AddComponent<T>();
			button.UIToken = Label(token, "Token");
			button.UISelectBlock = Child(token, "Select");
			// Off, so the one the shop selects is the only block on.
			button.UISelectBlock.SetActive(false);
			return token;
		}

		/// <summary>
		/// The pack shop's prefab: its top bar, the pack contents, the pager's panel and the
		/// currency buttons with a prefab for each; its page dots and pack pages are left out, as
		/// nothing is on sale in the currency it opens on.
		/// </summary>
		private void PackShopPrefab()
		{
			GameObject prefab = Make("CardPackController", typeof(RectTransform));
			CardPackController shop = prefab.AddComponent<CardPackController>();
			GameObject top = Child(prefab, "CardPackTop", typeof(RectTransform));
			// The top bar is inactive while AddObjs is set to an empty array, so it wakes with no
			// items.
			top.SetActive(false);
			CardPackTop bar = top.AddComponent<CardPackTop>();
			bar.AddObjs = new TopBarObj[0];
			shop.CardPackTop = bar;
			top.SetActive(true);
			CardPackContent content = Child(prefab, "CardPackContent", typeof(RectTransform)).AddComponent<CardPackContent>();
			content.Content = Child(content.gameObject, "Content", typeof(RectTransform)).transform;
			shop.CardPackContent = content;
			// The pager sits at CardPackPanel/ScrollViewPage_SomeItem with a content child, and
			// its ScrollRect is there before the pager component.
			GameObject pager = Child(Child(prefab, "CardPackPanel", typeof(RectTransform)), "ScrollViewPage_SomeItem", typeof(RectTransform), typeof(ScrollRect));
			Child(pager, "content", typeof(RectTransform));
			pager.AddComponent<ScrollViewPage_SomeItem>();
			shop.Tokens = Child(prefab, "Tokens", typeof(RectTransform)).AddComponent<TokensScroll>();
			shop.Tokens.Content = Child(shop.Tokens.gameObject, "Content", typeof(RectTransform)).GetComponent<RectTransform>();
			shop.Tokens.GoldTokenBtn = Token<GoldTokenBtn>();
			shop.Tokens.Jade1TokenBtn = Token<Jade1TokenBtn>();
			shop.Tokens.Jade2TokenBtn = Token<Jade2TokenBtn>();
			shop.Tokens.Jade3TokenBtn = Token<Jade3TokenBtn>();
			shop.Tokens.Jade4TokenBtn = Token<Jade4TokenBtn>();
			shop.Tokens.EliteTokenBtn = Token<EliteTokenBtn>();
			Place("CardPack/Prefab/Stage/CardPackController", prefab);
		}

		/// <summary>
		/// The shop opens on the static NowItemType, JADE4, so of the six currency buttons only
		/// JADE4's selection block is on; the empty reply on 180 means no packs are listed.
		/// </summary>
		[Fact]
		public void ThePackButtonOfTheMainMenuOpensThePackShopOnTheCurrencyLastChosen()
		{
			StartMainControl();
			NetLoadMaskObj mask = MaskObj();
			PackShopPrefab();
			// Past every guide step.
			Datas.UserData.NewbieState = Json.Parse("[" + string.Join(",", new string('1', 200).ToCharArray()) + "]");
			// The player last looked at the iron ball packs; the server has no pack on sale.
			CardPackController.NowItemType = ResourceItemType.JADE4;
			Reply(180, "[]");
			MainMenuController menu = MainMenu();

			menu.OnCardPack();
			Settle(() => StageManager.HasStage(SID.CardPackController) && MainMenuController.LsetSceneFromMain == SID.CardPackController
				&& mask.MaskCount == 0);

			CardPackController shop = (CardPackController)StageManager.GetStage(SID.CardPackController);
			Assert.Single(Sent(180));
			// The shop stage comes up at local position zero.
			Assert.Equal(Vector3.zero, shop.transform.localPosition);
			BaseTokenBtn[] tokens = shop.Tokens.GetComponentsInChildren<BaseTokenBtn>(true);
			Assert.Equal(6, tokens.Length);
			Assert.Equal(ResourceItemType.JADE4, Assert.Single(tokens, t => t.UISelectBlock.activeSelf).Type);
		}

		/// <summary>
		/// A switch of the settings' general page, its label under it, wired to its handler as the
		/// inspector wires it.
		/// </summary>
		private static Cyrevio.UI.TabButton Switch(GameObject page, string name, UnityEngine.Events.UnityAction<bool> handler)
		{
			Cyrevio.UI.TabButton button = Child(page, name, typeof(RectTransform)).AddComponent<Cyrevio.UI.TabButton>();
			Label(button.gameObject, "Label");
			// The handler is added to OnValueChanged, so it gets the switch's new state.
			button.OnValueChanged.AddListener(handler);
			return button;
		}

		/// <summary>
		/// The settings panel's prefab: three tabs in a group, the first turning on the general
		/// page with its switches.
		/// </summary>
		private void SettingsPrefab()
		{
			GameObject prefab = Make("SettingPanel", typeof(RectTransform));
			SettingPanel panel = prefab.AddComponent<SettingPanel>();
			panel.RewardFlag = Child(prefab, "RewardFlag");
			GameObject content = Child(prefab, "Content", typeof(RectTransform));
			GameObject group = Child(content, "ButtonGroup", typeof(RectTransform), typeof(Cyrevio.UI.TabButtonGroup));
			GameObject page = Child(content, "General", typeof(RectTransform));
			// The general page starts inactive and is turned on through tab 0's OnValueChanged.
			page.SetActive(false);
			for (int i = 0; i < 3; i++)
			{
				Cyrevio.UI.TabButton tab = Child(group, "CheckedButton" + i, typeof(RectTransform)).AddComponent<Cyrevio.UI.TabButton>();
				// Every tab reports its check to SwitchTab; only tab 0 also drives the page.
				tab.OnChecked.AddListener(panel.SwitchTab);
				if (i == 0)
				{
					tab.OnValueChanged.AddListener(page.SetActive);
				}
			}
			SettingGeneral general = page.AddComponent<SettingGeneral>();
			general.SoundButton = Switch(page, "Sound", general.OnSound);
			general.MusicButton = Switch(page, "Music", general.OnMusic);
			general.QuickBattleButton = Switch(page, "QuickBattle", general.OnQuickBattle);
			general.QuickBattleLockFlag = Child(page, "QuickBattleLock");
			general.QuickBattleLabel = Label(page, "QuickBattleLabel");
			general.EnableFullEnergyNotifyButton = Switch(page, "FullEnergy", general.OnEnableFullEnergyNotify);
			general.EnableSeasonEndNotifyButton = Switch(page, "SeasonEnd", general.OnEnableSeasonEndNotify);
			general.EnableHotSpring12RewardNotifyButton = Switch(page, "HotSpring12", general.OnEnableHotSpring12RewardNotify);
			general.EnableHotSpring18RewardNotifyButton = Switch(page, "HotSpring18", general.OnEnableHotSpring18RewardNotify);
			general.FbBindingButton = Child(page, "FbBinding", typeof(RectTransform)).AddComponent<Button>();
			Label(general.FbBindingButton.gameObject, "Text");
			// The description is held as a GameObject, not as its Text.
			general.FBBindingDescription = Label(page, "FbDescription").gameObject;
			Place("Prefab/Stage/SettingPanel", prefab);
		}

		/// <summary>
		/// IsOpenSound starts true, so the sound switch comes up on; a tap turns it off and writes
		/// 0 under PlayerPrefsName.Sound, and a second tap turns it on again.
		/// </summary>
		[Fact]
		public void ATapOnTheSoundSwitchOfTheSettingsTurnsTheSoundOffAndAnotherTurnsItOn()
		{
			StartMainControl();
			SettingsPrefab();
			SBSettings.String.SetData(Rows("{'1222':{'id':1222,'msg':'Locked'},'16800':{'id':16800,'msg':'Full energy'},"
				+ "'16801':{'id':16801,'msg':'Season end'},'16802':{'id':16802,'msg':'Hot spring at 12'},"
				+ "'16803':{'id':16803,'msg':'Hot spring at 18'},'200001':{'id':200001,'msg':'Bind'},'200003':{'id':200003,'msg':'Not bound'}}"));
			AudioManagerEx.IsOpenSound = true;

			SettingPanel.Show();
			Settle(() => StageManager.HasStage(SID.SettingPanel));
			SettingPanel panel = (SettingPanel)StageManager.GetStage(SID.SettingPanel);
			SettingGeneral general = panel.GetComponentInChildren<SettingGeneral>();
			Assert.True(general.SoundButton.IsOn);

			general.SoundButton.OnPointerClick(new PointerEventData());
			Assert.False(AudioManagerEx.IsOpenSound);
			// The default of 1 makes the read of 0 show that the value was written.
			Assert.Equal(0f, PlayerPrefs.GetFloat(PlayerPrefsName.Sound, 1f));
			general.SoundButton.OnPointerClick(new PointerEventData());
			Assert.True(AudioManagerEx.IsOpenSound);

			// A tap on the tab that is open leaves it open.
			Cyrevio.UI.TabButton tab = panel.transform.Find("Content/ButtonGroup/CheckedButton0").GetComponent<Cyrevio.UI.TabButton>();
			// Tapping the tab that is already on keeps it on and the general page active.
			tab.OnPointerClick(new PointerEventData());
			Assert.True(tab.IsOn);
			Assert.True(general.gameObject.activeSelf);
			// Closing takes the panel off the server's flags again.
			panel.OnClose();
		}

		#endregion
	}
}
