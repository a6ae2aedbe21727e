/*
 * Drives the game's card screens end to end against a local gateway. Each test fills the settings
 * rows and the player's cards, then builds the prefabs a screen loads out of bare GameObjects and
 * hands the gateway the reply for a request id. It then calls the screen's handlers and checks
 * three things: what was sent, what changed in the game data, and what the screen or its message
 * windows show. xUnit makes a new instance for every test, so the constructor builds the stage
 * manager, message windows, load mask, card art and shared settings afresh and logs in, and
 * Dispose takes all of it down again. Every root object made and every resource path placed is
 * recorded in two lists, which Dispose walks. Each test sets its replies before the action that
 * sends the request they answer.
 */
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

using static Game.Tests.Routines;

namespace Game.Tests
{
	/// <summary>
	/// The card screens as the player runs them: card packs, enhance, evolution, grant, firing,
	/// fragments and the team editor. Requests go to a server on this machine; the tests read what
	/// came back into the game's data and what the screens were shown.
	/// </summary>
	public class CardsTests : IDisposable
	{
		/// <summary>
		/// Name of the first root object the constructor makes; the same string goes to
		/// StageManager.Initialize as the canvas name, so the two must stay equal.
		/// </summary>
		private const string CANVAS = "Canvas";

		/// <summary>
		/// The art of a card, chip or item prefab: it draws nothing, and keeps what it was given.
		/// </summary>
		private class BigArt : PerfectBigCard
		{
			/// <summary>
			/// Overridden empty, so only the data a screen hands to the card is kept; the tests
			/// read it back through PlayerID.
			/// </summary>
			protected override void InitialCardInfo()
			{
			}
		}

		/// <summary>
		/// The medium card that the lists, the ten-card panel and the team slots hold; tests find
		/// shown cards by searching for this type.
		/// </summary>
		private class MediumArt : SmallCard
		{
			protected override void InitialCardInfo()
			{
			}
		}

		/// <summary>
		/// FragmentController copies its ItemPrefab, which carries this type, so the fragments test
		/// finds each listed entry with GetComponentsInChildren&lt;ChipArt&gt; and reads its Info.
		/// </summary>
		private class ChipArt : ChipObj
		{
			protected override void InitialCardInfo()
			{
			}
		}

		/// <summary>
		/// The level-up panel's reward slots are filled from the CountableItemIcon prefab placed
		/// with this component; the test reads the reward's resource type through Info.
		/// </summary>
		private class IconArt : CountableItemIcon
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
			/// <summary>
			/// Empty, so nothing runs when the selector is made; OnDestroy below is empty for the
			/// same reason on teardown.
			/// </summary>
			private void Awake()
			{
			}

			private void OnDestroy()
			{
			}
		}

		/// <summary>
		/// Every stage a test here opens through StageManager; the constructor maps each to the
		/// Prefab/Stage folder, and the prefab helpers place their prefab there under the stage's
		/// name.
		/// </summary>
		private static readonly SID[] STAGES =
		{
			SID.DrawOneCardPanel, SID.DrawTenCardPanel, SID.DrawRewardPanel, SID.EnhanceController, SID.EvolutionController,
			SID.GrantController, SID.FiredController, SID.FragmentController, SID.TeamEditorController, SID.SortCardPanel,
			SID.FilterCardPanel, SID.UpgradePanel, SID.UnlockPanel,
		};

		/// <summary>
		/// Plays the server: replies are set on it per request id and it records each body sent,
		/// read back through Sent.
		/// </summary>
		private readonly Gateway _gateway = new Gateway();
		/// <summary>
		/// Every root GameObject made through Make; Dispose destroys each.
		/// </summary>
		private readonly List<GameObject> _made = new List<GameObject>();
		/// <summary>
		/// Every resource path set through Place; Dispose sets each back to null, so a prefab from
		/// one test is not left at its path for the next.
		/// </summary>
		private readonly List<string> _placed = new List<string>();
		/// <summary>
		/// Root given to MessageManager.Initialize; tests look under it for the open Window to
		/// press OK through OnEnter.
		/// </summary>
		private readonly GameObject _messages;

		/// <summary>
		/// Runs before each test: clears static window state, initializes settings, data and
		/// resources, builds the canvas, message, load mask and card art objects, loads the shared
		/// settings rows and logs in.
		/// </summary>
		public CardsTests()
		{
			// Window.Opened is reached through the type and so outlives each instance; it is
			// emptied first so Messages only sees this test's windows.
			Window.Opened.Clear();
			SBSettings.ExInitialize();
			Datas.ExInitialize();
			SBResource.ExInitialize();
			// Made before StageManager.Initialize, which is given its name.
			Make(CANVAS, typeof(RectTransform));
			_messages = Make("CardsTestsMessages");
			// All stages here load from the one folder; the helpers place each prefab at
			// Prefab/Stage plus the stage's name.
			Dictionary<SID, string> files = new Dictionary<SID, string>();
			foreach (SID sid in STAGES)
			{
				files[sid] = "Prefab/Stage";
			}
			StageManager.Initialize(files, new Dictionary<SID, string>(), CANVAS, SID.MainMenuController);
			// One Window prefab is placed at the path of every message id, so any message a screen
			// raises opens a Window, and Messages reads its content.
			GameObject window = Make("Window");
			window.AddComponent<Window>();
			foreach (MID id in Enum.GetValues(typeof(MID)))
			{
				Place("Message/Prefab/" + id, window);
			}
			// Given the root made above; the tests find the open message Window among its
			// children.
			MessageManager.Initialize(_messages);
			// The load mask object with the two parts it is given: an alpha part, which carries an
			// Image on a RectTransform, and a plain ball part.
			GameObject mask = Make("NetLoadMask");
			NetLoadMaskObj maskObj = mask.AddComponent<NetLoadMaskObj>();
			maskObj.AlphaMask = Child(mask, "Alpha", typeof(RectTransform));
			maskObj.AlphaMask.AddComponent<Image>();
			maskObj.BallMask = Child(mask, "Ball");
			// The card art prefabs the panels copy: the big card shows up on the one-card and
			// reward panels, the medium card on the ten-card panel and in the lists.
			Place("ResourceItem/PlayerCard/PerfectBigCard", Make("PerfectBigCard", typeof(RectTransform), typeof(BigArt)));
			Place("ResourceItem/PlayerCard/MediumCard", Make("MediumCard", typeof(RectTransform), typeof(MediumArt)));

			// String 216 is the text shown when a draw would overfill the packet; the refusal test
			// checks for it.
			SBSettings.String.SetData(Rows("{'216':{'id':216,'msg':'packet full'}}"));
			// Cards 1001 to 1004: a fielder of Wei, a pitcher of Shu, an experience card of Wei
			// and a fielder of Wu.
			SBSettings.Players.SetData(Rows("{'1001':" + PlayerRow(1001, 1, 1, 2) + ",'1002':" + PlayerRow(1002, 2, 0, 3) + ","
				+ "'1003':" + PlayerRow(1003, 1, 2, 1) + ",'1004':" + PlayerRow(1004, 3, 1, 4) + "}"));
			// Keyed by PlayerRow's name field, which is the card id less 1000: 1001 shows as Cao
			// Cao, 1002 as Liu Bei, 1003 as Book and 1004 as Sun Quan.
			SBSettings.StringPlayers.SetData(Rows("{'1':{'id':1,'msg':'Cao Cao'},'2':{'id':2,'msg':'Liu Bei'},'3':{'id':3,'msg':'Book'},'4':{'id':4,'msg':'Sun Quan'}}"));
			// Row 23: the packet holds 12 cards at level 10. Row 10: the exp a card of grade 1
			// needs for each level.
			SBSettings.Level.SetData(Rows("{'23':{'id':23,'level_10':12},'10':{'id':10,'level_1':0,'level_2':100,'level_3':300,'level_4':600,"
				+ "'level_5':1000,'level_6':1500,'level_7':2100,'level_8':2800,'level_9':3600,'level_10':4500,'level_11':5500}}"));
			// Grade 1 cards reach level 10; 10: upgrade points per level; 66 to 69 and 501: the
			// enhance costs; 171: cards of quality 1 evolve up to grade 3.
			SBSettings.Const.SetData(Rows("{'1':{'id':1,'value':10},'10':{'id':10,'value':1},'66':{'id':66,'value':0.2},'67':{'id':67,'value':30},"
				+ "'68':{'id':68,'value':2},'69':{'id':69,'value':10},'171':{'id':171,'value':3},'501':{'id':501,'value':1}}"));

			// Logs in only after every settings row and data object is in place; Dispose logs out
			// first, mirroring this.
			_gateway.LogIn();
		}

		/// <summary>
		/// Undoes the constructor and the test. It logs out and clears messages, takes every placed
		/// path off, clears the data, destroys the objects made, and disposes the gateway last.
		/// </summary>
		public void Dispose()
		{
			NetManager.Logout();
			MessageManager.ClearMessage();
			foreach (string path in _placed)
			{
				// Null takes this test's asset off the path it was placed at.
				Resources.Place(path, null);
			}
			Datas.ExClear();
			foreach (GameObject made in _made)
			{
				// Destroy would only act at the end of a frame; DestroyImmediate removes the
				// objects before the next test builds its own with the same names.
				UnityEngine.Object.DestroyImmediate(made);
			}
			_gateway.Dispose();
		}

		#region The server

		/// <summary>
		/// Gives the gateway the answer, with a status, for a request id. The data is written with
		/// single quotes so it can sit inside a C# string, and each one becomes a double quote, so
		/// the data may hold no apostrophe of its own. For example, {'pay':[[17,-100]]} goes out as
		/// {"pay":[[17,-100]]}.
		/// </summary>
		private void Reply(int rid, int status, string data)
		{
			_gateway.Reply(rid, status, data.Replace('\'', '"'));
		}

		/// <summary>
		/// The data of each command sent with the rid, in order.
		/// </summary>
		private List<string> Sent(int rid)
		{
			// Sent(55) gives the bodies of the pack purchases, such as {"pack":31,"num":1}; an
			// empty list means the screen sent nothing, which is how the refusal and confirm tests
			// show a request held back.
			return _gateway.Sent(rid);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Every object a test or helper builds at the root goes through here, so that Dispose can
		/// destroy it.
		/// </summary>
		private GameObject Make(string name, params Type[] components)
		{
			GameObject made = new GameObject(name, components);
			_made.Add(made);
			return made;
		}

		/// <summary>
		/// Puts an asset at a Resources path the game loads from and records the path for Dispose.
		/// </summary>
		private void Place(string path, UnityEngine.Object asset)
		{
			Resources.Place(path, asset);
			_placed.Add(path);
		}

		/// <summary>
		/// One entry per window opened, in order: the first content item as text, or null when the
		/// window has no content. A closed window stays in the list, so after OnEnter a second
		/// message makes the count 2, as the refusal test shows.
		/// </summary>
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
			// Builds a 23-entry array. The card id sits at 0 and a 0 status at 1, with the gains
			// string spliced in as entries 2 to 5. Exp is at 11, level at 12, born at 13,
			// evolution progress at 18 and growth at 22, and every other entry is 0. The optional
			// parameters run level, exp, born, evBase, so Card(1001, 3, 40) is a level 3 card with
			// 40 exp and Card(1001, 10, 0, 2) a born 2 card at level 10. gains must hold exactly
			// four numbers, or every later entry moves.
			return "[" + cardId + ",0," + gains + ",0,0,0,0,0," + exp + "," + level + "," + born + ",0,0,0,0," + evBase + ",0,0,0," + potential + "]";
		}

		/// <summary>
		/// A card's settings: camp, type (0 pitcher, 1 fielder, 2 experience), stars, 100 enhance
		/// exp (500 for the experience card), 100 money a star when sold, and 10 fragments to trade
		/// for it, 2 of which may be universal.
		/// </summary>
		private static string PlayerRow(int id, int camp, int type, int star)
		{
			// The name is the id less 1000, the key StringPlayers uses. The sell price follows the
			// star: the two-star 1001 sells for 200 and the one-star 1003 for 100, which together
			// make the 300 the firing test expects. Quality, gradeup, release and the four stats
			// with their ratios are the same for every card.
			return "{'id':" + id + ",'o_id':" + id + ",'name':" + (id - 1000) + ",'camp':" + camp + ",'type':" + type + ",'star':" + star
				+ ",'quality':1,'gradeup':1,'enhance_exp':" + (type == 2 ? 500 : 100) + ",'sell_money':" + (100 * star) + ",'chip':10,'uni_chip':2,"
				+ "'release':1,'contact':10,'power':10,'agility':10,'mental':10,'contact_ratio':0.25,'power_ratio':0.25,'agility_ratio':0.25,"
				+ "'mental_ratio':0.25}";
		}

		/// <summary>
		/// Nine places of a lineup: the player ids given, then empty ones.
		/// </summary>
		private static string Nine(params string[] ids)
		{
			// Each place is wrapped in single quotes like the rest of the row text. Ids past the
			// ninth are dropped, and Nine() gives nine empty strings, an empty lineup.
			List<string> places = new List<string>();
			for (int i = 0; i < 9; i++)
			{
				places.Add("'" + (i < ids.Length ? ids[i] : "") + "'");
			}
			return "[" + string.Join(",", places) + "]";
		}

		/// <summary>
		/// The player at level 10, past every guide, with the cards given by player id; team 0 is
		/// chosen, with the fielders given by position (from 1), the pitchers given, and the
		/// fielders batting in their order.
		/// </summary>
		private static void GivePlayer(string cards, string[] fielders = null, string[] pitchers = null)
		{
			// Marks every guide done with 200 entries of 1, made by splitting a string of 200 '1'
			// characters and joining them with commas.
			Datas.UserData.NewbieState = Json.Parse("[" + string.Join(",", new string('1', 200).ToCharArray()) + "]");
			fielders = fielders ?? new string[0];
			List<string> positions = new List<string>();
			for (int i = 0; i < fielders.Length; i++)
			{
				positions.Add("'" + (i + 1) + "':'" + fielders[i] + "'");
			}
			// Level 10 is the level whose packet size, 12, Level row 23 gives, and the top level
			// of a grade 1 card by Const 1.
			Datas.UserData.Level = 10;
			// The r list holds, in order: the cards map, the fielders again as the batting order,
			// the position map keyed from "1", and the pitchers. With fielders { "p9" }, p9 bats
			// first and plays position 1, and the other eight places are empty.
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
			// Currency 17 is the one the replies' pay entries take from Jade4, money is the price
			// of one pack and money_ten the price of ten.
			SBSettings.Mall.SetData(Rows("{'31':{'id':31,'name':'Iron pack','currency':17,'money':100,'money_ten':900,'items':5}}"));
			// Returned for the buy handlers, which get it as the only item of their argument
			// array.
			return new MallDB(31);
		}

		/// <summary>
		/// The one-card panel's prefab: its card slot, and the buy-again and close buttons under
		/// its content.
		/// </summary>
		private DrawOneCardPanel OneCardPanelPrefab()
		{
			// Button_buy carries ButtonEx2 because the test reads its interactable flag, and
			// Button_Close only has to exist for the panel to show it. The one slot, card0, is
			// where the big card drawn is found afterwards.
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
			// One card owned, so one more fits the packet of 12.
			GivePlayer("'p1':" + Card(1001));
			// 150 pays for one pack of 100 and leaves 50.
			Datas.UserData.Jade4 = 150;
			MallDB pack = GivePack();
			OneCardPanelPrefab();
			// The normal entry of type 13 gives the card drawn under the player id p2; the pay
			// entry takes 100 of currency 17.
			Reply(55, 0, "{'pay':[[17,-100]],'normal':[[13,['p2'," + Card(1004) + "]]]}");

			CardPackController.OnSendBuyCardPackMessage(new object[] { pack });
			// The condition asks for both the panel and the big card in its slot, not only the
			// panel.
			Settle(() => StageManager.HasStage(SID.DrawOneCardPanel)
				&& ((DrawOneCardPanel)StageManager.GetStage(SID.DrawOneCardPanel)).Cards[0].GetComponentInChildren<BigArt>() != null);

			Assert.Equal(new[] { "{\"pack\":31,\"num\":1}" }, Sent(55));
			Assert.Equal(50, Datas.UserData.Jade4);
			// The card drawn is in the player's data under the id the reply gave.
			Assert.Equal(1004, Datas.PlayerData.GetPlayerByPlayerId("p2").CardId);
			DrawOneCardPanel shown = (DrawOneCardPanel)StageManager.GetStage(SID.DrawOneCardPanel);
			Assert.Equal("p2", shown.Cards[0].GetComponentInChildren<BigArt>().PlayerID);
			// 50 left cannot pay for another pack.
			Assert.False(shown.transform.FindChild("Content/Button_buy").GetComponent<ButtonEx2>().interactable);
			// The close button turns active some time after the card; OnCancel is called only once
			// it has.
			Settle(() => shown.transform.FindChild("Content/Button_Close").gameObject.activeSelf);

			// OnCancel closes the panel; the check after waits for the stage to be gone.
			shown.OnCancel();
			Settle(() => !StageManager.HasStage(SID.DrawOneCardPanel));
		}

		[Fact]
		public void BuyingTenPacksPaysTheTenPriceAndTurnsTheTenCardsOverOnTheTenCardPanel()
		{
			GivePlayer("'p1':" + Card(1001));
			Datas.UserData.Jade4 = 1000;
			MallDB pack = GivePack();
			// Like OneCardPanelPrefab, but with ten slots, each with an Animation, an Image child
			// and an effect child left inactive.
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
				// Starts inactive; every effect is expected to be inactive again after the cards
				// are turned.
				Child(panel.Cards[i], "effect", typeof(RectTransform), typeof(Animator)).SetActive(false);
				// The seventh is a three-star card, turned over on its own after the others.
				drawn.Add("[13,['n" + i + "'," + Card(i == 6 ? 1002 : 1003) + "]]");
			}
			Place("Prefab/Stage/DrawTenCardPanel", prefab);
			// Ten type-13 entries, n0 to n9: n6 is a three-star 1002, the others one-star 1003
			// cards.
			Reply(55, 0, "{'pay':[[17,-900]],'normal':[" + string.Join(",", drawn) + "]}");

			CardPackController.OnSendBuyTenCardPackMessage(new object[] { pack });
			Settle(() => StageManager.HasStage(SID.DrawTenCardPanel));
			DrawTenCardPanel shown = (DrawTenCardPanel)StageManager.GetStage(SID.DrawTenCardPanel);
			GameObject buy = shown.transform.FindChild("Content/Button_buy").gameObject;
			// Hidden while the cards turn over; the next Settle waits for it to come back.
			Assert.False(buy.activeSelf);
			Settle(() => buy.activeSelf);

			Assert.Equal(new[] { "{\"pack\":31,\"num\":10}" }, Sent(55));
			// 1000 less the ten-pack price of 900.
			Assert.Equal(100, Datas.UserData.Jade4);
			// p1 plus the ten drawn.
			Assert.Equal(11, Datas.PlayerData.GetPlayerNum);
			for (int i = 0; i < 10; i++)
			{
				// Each slot holds its card in order, n0 in card0 through n9 in card9.
				Assert.Equal("n" + i, shown.Cards[i].GetComponentInChildren<MediumArt>().PlayerID);
				Assert.False(shown.Cards[i].transform.FindChild("effect").gameObject.activeSelf);
			}
			// 100 left cannot pay for ten more.
			Assert.False(buy.GetComponent<ButtonEx2>().interactable);

			shown.OnCancel();
			Settle(() => !StageManager.HasStage(SID.DrawTenCardPanel));
		}

		[Fact]
		public void ADrawIsRefusedWhenItsCardsWouldOverfillThePacketAndARefusalOfTheServerIsToldAndCostsNothing()
		{
			// Three cards in a packet of twelve: one more fits, ten do not.
			GivePlayer("'p1':" + Card(1001) + ",'p2':" + Card(1001) + ",'p3':" + Card(1001));
			// Plenty to pay, so only the packet size can refuse the ten.
			Datas.UserData.Jade4 = 1000;
			MallDB pack = GivePack();
			OneCardPanelPrefab();
			// 61508 is the refusal text; its {1} is filled from the cn_name of Basic row 17, the
			// pack's currency, giving "not enough iron balls".
			SBSettings.String.SetData(Rows("{'216':{'id':216,'msg':'packet full'},'61508':{'id':61508,'msg':'not enough {1}'}}"));
			SBSettings.Basic.SetData(Rows("{'17':{'id':17,'cn_name':'iron balls'}}"));

			// 3 + 10 = 13 is over the 12 allowed at level 10, so the refusal comes before any
			// request: one frame step shows it and Sent(55) stays empty.
			CardPackController.OnSendBuyTenCardPackMessage(new object[] { pack });
			FrameLoop.Step();

			Assert.Equal(new[] { "packet full" }, Messages());
			Assert.Empty(Sent(55));
			// OK on the packet-full message before the next draw.
			_messages.GetComponentInChildren<Window>().OnEnter();

			// Status 13 answers the single draw, which fits, 3 + 1 = 4.
			Reply(55, 13, "{}");
			CardPackController.OnSendBuyCardPackMessage(new object[] { pack });
			// The server's refusal makes the second window, counted with the first still in
			// Window.Opened.
			Settle(() => Messages().Count == 2);

			// The single draw did go out, unlike the ten.
			Assert.Single(Sent(55));
			Assert.Equal("not enough iron balls", Messages()[1]);
			// A refused draw changes nothing: Jade4 stays 1000, three cards remain and no panel
			// opens.
			Assert.Equal(1000, Datas.UserData.Jade4);
			Assert.Equal(3, Datas.PlayerData.GetPlayerNum);
			Assert.False(StageManager.HasStage(SID.DrawOneCardPanel));
		}

		#endregion

		#region Card lists

		/// <summary>
		/// A card list screen's prefab: slots card0 to card5 under its content, each with its
		/// selection frame and mask, the card a slot holds, and the page selector it loads.
		/// </summary>
		private T CardListPrefab<T>(string name) where T : SelectCardPanel
		{
			// Builds six slots, card0 to card5, the only ones Shown looks at. Each card_position
			// has a Select frame with a Factor and a BlackMask. The page selector prefab goes to
			// the path the selector type gives, and the list prefab to Prefab/Stage under its
			// name.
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
			// The list copies this for each card; the tests find cards by MediumArt, and the team
			// editor swaps it for ReplaceArt.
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
			// The true argument searches inactive children as well, so a card on a hidden slot
			// still counts; null means the list never made a card for that player id.
			return Array.Find(panel.Content.GetComponentsInChildren<MediumArt>(true), c => c.PlayerID == playerId);
		}

		/// <summary>
		/// The player ids of the cards the list shows on its page, in order.
		/// </summary>
		private static List<string> Shown(SelectCardPanel panel)
		{
			// Only slots whose card_position is active count, read in slot order, so the result is
			// the page's order as shown.
			List<string> shown = new List<string>();
			for (int i = 0; i < 6; i++)
			{
				Transform position = panel.Content.Find("card" + i + "/card_position");
				if (position.gameObject.activeSelf)
				{
					shown.Add(position.Find("CardInfo").GetComponent<MediumArt>().PlayerID);
				}
			}
			return shown;
		}

		private static void Tap(SelectCardPanel panel, string playerId)
		{
			// Asserts the card is listed first, so a card the list leaves out fails here instead
			// of handing null to the panel.
			MinCard card = Listed(panel, playerId);
			Assert.NotNull(card);
			panel.OnSendClickCardMessage(new object[] { card });
		}

		/// <summary>
		/// A menu's choice: its button, with a label, under a row with its own label.
		/// </summary>
		private static GameObject Choice(GameObject menu, string name)
		{
			// The menus' Show fields get the inner Show row; both the row and its Show child carry
			// a Text label.
			GameObject row = Child(menu, name, typeof(RectTransform));
			Child(row, "Text", typeof(RectTransform)).AddComponent<Text>();
			GameObject shown = Child(row, "Show" + name, typeof(RectTransform));
			Child(shown, "Text", typeof(RectTransform)).AddComponent<Text>();
			return shown;
		}

		/// <summary>
		/// The sort and filter menus a card list opens.
		/// </summary>
		private void MenuPrefabs()
		{
			// Both menus are placed under Prefab/Stage by stage name, so a list can open them as
			// stages.
			GameObject sorts = Make("SortCardPanel", typeof(RectTransform));
			SortCardPanel sort = sorts.AddComponent<SortCardPanel>();
			Child(sorts, "List", typeof(RectTransform));
			sort.ShowTotal = Choice(sorts, "Total");
			sort.ShowCamp = Choice(sorts, "Camp");
			sort.ShowStar = Choice(sorts, "Star");
			sort.ShowGetTime = Choice(sorts, "GetTime");
			Place("Prefab/Stage/SortCardPanel", sorts);
			GameObject filters = Make("FilterCardPanel", typeof(RectTransform));
			FilterCardPanel filter = filters.AddComponent<FilterCardPanel>();
			filter.FilterAll = Choice(filters, "All");
			filter.FilteWei = Choice(filters, "Wei");
			filter.FilterShu = Choice(filters, "Shu");
			filter.FilterWu = Choice(filters, "Wu");
			filter.FilterOther = Choice(filters, "Other");
			filter.FilterHan = Choice(filters, "Han");
			Place("Prefab/Stage/FilterCardPanel", filters);
			// Rows 60 to 79 are the menu labels; this set holds no 216.
			SBSettings.String.SetData(Rows("{'60':{'id':60,'msg':'Han'},'65':{'id':65,'msg':'All'},'66':{'id':66,'msg':'Wei'},'67':{'id':67,'msg':'Shu'},"
				+ "'68':{'id':68,'msg':'Wu'},'69':{'id':69,'msg':'Other'},'70':{'id':70,'msg':'Total'},'77':{'id':77,'msg':'Camp'},"
				+ "'78':{'id':78,'msg':'Star'},'79':{'id':79,'msg':'Time'}}"));
		}

		[Fact]
		public void ACardListSortsAndFiltersItsCardsByWhatItsMenusChoose()
		{
			// The cards evolution lists: all at their top level.
			GivePlayer("'p1':" + Card(1001, 10) + ",'p2':" + Card(1002, 10) + ",'p4':" + Card(1004, 10));
			// The menus must be placed before the list opens them.
			MenuPrefabs();
			// EvolutionPrefab also sets the Const and grade rows the list reads.
			EvolutionPrefab();

			// Run drives the Show routine; afterwards the stage can be read from StageManager.
			Run(EvolutionController.Show());
			EvolutionController list = (EvolutionController)StageManager.GetStage(SID.EvolutionController);
			// Most stars first.
			Assert.Equal(new[] { "p4", "p2", "p1" }, Shown(list));

			// The sort menu opens as its own stage; OnSortCamp on it reorders the list already
			// shown.
			list.OnShowSortMenu();
			Settle(() => StageManager.HasStage(SID.SortCardPanel));
			((SortCardPanel)StageManager.GetStage(SID.SortCardPanel)).OnSortCamp();
			// By camp: Wei, Shu, Wu.
			Assert.Equal(new[] { "p1", "p2", "p4" }, Shown(list));

			// PlayerRow gives Wei camp 1, Shu 2 and Wu 3, so filtering on Wu leaves only camp 3.
			list.OnShowFilterMenu();
			Settle(() => StageManager.HasStage(SID.FilterCardPanel));
			((FilterCardPanel)StageManager.GetStage(SID.FilterCardPanel)).OnFilterWu();
			Assert.Equal(new[] { "p4" }, Shown(list));
		}

		[Fact]
		public void ALevelUpShowsTheLimitsRaisedGivesItsRewardsAndThenTheChaptersItUnlocks()
		{
			// One level short of 10, with 100 money before a reward of 500.
			Datas.UserData.Level = 9;
			Datas.UserData.Money = 100;
			// Rows 22, 23 and 26: the rage, card and seal limits; chapter 3 opens at level 10.
			SBSettings.Level.SetData(Rows("{'22':{'id':22,'level_9':5,'level_10':6},'23':{'id':23,'level_9':12,'level_10':14},"
				+ "'26':{'id':26,'level_9':30,'level_10':30}}"));
			// Chapter 3 is the only row at level 10, so it alone is announced after this level up.
			SBSettings.BattleChapter.SetData(Rows("{'1':{'id':1,'level':1,'pic':'1'},'2':{'id':2,'level':5,'pic':'2'},'3':{'id':3,'level':10,'pic':'3'}}"));
			SBSettings.String.SetData(Rows("{'43':{'id':43,'msg':'Seals'},'44':{'id':44,'msg':'Rage'},'62':{'id':62,'msg':'Cards'},"
				+ "'17522':{'id':17522,'msg':'Chapter {0} opens'}}"));
			// The level-up panel: a level Text, a scroll content for the limit rows, two reward
			// slots and the UpgradeBarObj prefab copied once for each limit raised; UpImageSource
			// holds five empty sprite slots.
			GameObject upgrade = Make("UpgradePanel", typeof(RectTransform), typeof(Animation));
			UpgradePanel levelUp = upgrade.AddComponent<UpgradePanel>();
			levelUp.UILevel = Child(upgrade, "Level", typeof(RectTransform)).AddComponent<Text>();
			Child(Child(upgrade, "ScrollBonusPanel", typeof(RectTransform)), "content", typeof(RectTransform));
			levelUp.Reward = new[] { Child(upgrade, "Reward0", typeof(RectTransform)), Child(upgrade, "Reward1", typeof(RectTransform)) };
			GameObject bar = Make("UpBar", typeof(RectTransform));
			UpgradeBarObj row = bar.AddComponent<UpgradeBarObj>();
			row.UIUpImage = Child(bar, "Image", typeof(RectTransform)).AddComponent<Image>();
			row.UpImageSource = new Sprite[5];
			row.UIUpName = Child(bar, "Name", typeof(RectTransform)).AddComponent<Text>();
			row.UIUpContent = Child(bar, "Content", typeof(RectTransform)).AddComponent<Text>();
			row.UIUpValue = Child(bar, "Value", typeof(RectTransform)).AddComponent<Text>();
			row.BackGround = Child(bar, "BackGround");
			levelUp.UpBarSource = bar;
			Place("Prefab/Stage/UpgradePanel", upgrade);
			// The reward slots fill from this prefab and are read back as IconArt.
			Place("ResourceItem/Icon/CountableItemIcon", Make("CountableItemIcon", typeof(RectTransform), typeof(IconArt)));
			// The unlock panel, with two title sprites; a chapter is expected to use the second.
			GameObject unlock = Make("UnlockPanel", typeof(RectTransform));
			UnlockPanel unlocked = unlock.AddComponent<UnlockPanel>();
			unlocked.UnlockContent = Child(unlock, "Content", typeof(RectTransform), typeof(Animation));
			unlocked.UITittle = Child(unlock, "Title", typeof(RectTransform)).AddComponent<Image>();
			unlocked.TittleSource = new[] { new Sprite(), new Sprite() };
			unlocked.UIImage = Child(unlock, "Image", typeof(RectTransform)).AddComponent<RawImage>();
			unlocked.UIDescription = Child(unlock, "Description", typeof(RectTransform)).AddComponent<Text>();
			Place("Prefab/Stage/UnlockPanel", unlock);
			Texture2D picture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			// The chapter 3 picture, at the path the unlock panel is expected to load it from.
			Place("images/door/chapter_img/chapter_3/chapter_3", picture);

			// What the server tells with a level up: the new level and its rewards.
			Run(StageManager.AddStage(SID.UpgradePanel, Rows("{'10':[[2,500]]}")));
			// Rows 22 and 23 rise at level 10, 5 to 6 and 12 to 14, while row 26 stays at 30,
			// which is why two limit rows are counted below.
			UpgradePanel shown = (UpgradePanel)StageManager.GetStage(SID.UpgradePanel);

			Assert.Equal("10", shown.UILevel.text);
			Assert.Equal(10, Datas.UserData.Level);
			// 100 + 500: the reward [[2,500]] under key 10 is of type 2, money.
			Assert.Equal(600, Datas.UserData.Money);
			Assert.Equal(ResourceItemType.MONEY, shown.Reward[0].GetComponentInChildren<IconArt>().Info.ResourceType);
			// A row for each limit raised: rage and cards, not seals.
			Assert.Equal(2, shown.transform.Find("ScrollBonusPanel/content").GetComponentsInChildren<UpgradeBarObj>().Length);

			// Closing the level-up panel brings up the unlock panel; the condition also asks for
			// its description to be filled.
			shown.OnCancel();
			Settle(() => StageManager.HasStage(SID.UnlockPanel)
				&& !string.IsNullOrEmpty(((UnlockPanel)StageManager.GetStage(SID.UnlockPanel)).UIDescription.text));
			UnlockPanel opened = (UnlockPanel)StageManager.GetStage(SID.UnlockPanel);

			// String 17522 with {0} filled by the chapter, 3.
			Assert.Equal("Chapter 3 opens", opened.UIDescription.text);
			Assert.Same(picture, opened.UIImage.texture);
			Assert.Same(opened.TittleSource[1], opened.UITittle.sprite);
			// The unlock panel then closes with no further call from the test.
			Settle(() => !StageManager.HasStage(SID.UnlockPanel));
		}

		[Fact]
		public void CardsTheSortLeavesEqualAreOrderedByTheListsNextSortsInTurn()
		{
			// Evolution lists most stars first, then the highest grade, then names from Z to A. The
			// fielders of 1001 (Cao Cao) and 1006 (Zhang Liao) have two stars.
			SBSettings.Players.SetData(Rows("{'1001':" + PlayerRow(1001, 1, 1, 2) + ",'1004':" + PlayerRow(1004, 3, 1, 4) + ",'1006':" + PlayerRow(1006, 1, 1, 2) + "}"));
			// Names from Z to A put Zhang Liao's 1006 before Cao Cao's 1001.
			SBSettings.StringPlayers.SetData(Rows("{'1':{'id':1,'msg':'Cao Cao'},'4':{'id':4,'msg':'Sun Quan'},'6':{'id':6,'msg':'Zhang Liao'}}"));
			// c is a second 1001 card at born 2; a and b are born 1; d has four stars.
			GivePlayer("'a':" + Card(1001, 10) + ",'b':" + Card(1006, 10) + ",'c':" + Card(1001, 10, 0, 2) + ",'d':" + Card(1004, 10));
			EvolutionPrefab();
			SBSettings.Const.SetData(Rows("{'1':{'id':1,'value':10},'2':{'id':2,'value':10},'10':{'id':10,'value':1},'11':{'id':11,'value':1},'171':{'id':171,'value':3}}"));

			Run(EvolutionController.Show());

			// d leads on stars; c, b and a share two stars, c leads on grade, then b (Zhang Liao)
			// comes before a (Cao Cao).
			Assert.Equal(new[] { "d", "c", "b", "a" }, Shown((EvolutionController)StageManager.GetStage(SID.EvolutionController)));
		}

		#endregion

		#region Enhance

		private EnhanceController EnhancePrefab()
		{
			// Adds to the card list what the enhance screen uses: a top stage, the title and show
			// objects, the food count Text, and the eater's slot under CardMedium. It also adds
			// three effect objects, the button bar with its cost Text, and the level block with
			// before and after level Texts and exp bars. The cost, count and after-level Texts are
			// what the tests read back.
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
			// Costs here come from Const rows 66 to 69 and 501 set in the constructor.
			EnhancePrefab();
			// The reply ends with the exp and level the card is left with, 350 and 3.
			Reply(61, 0, "['1.5',350,[],3]");

			Run(StageManager.AddStage(SID.EnhanceController));
			EnhanceController enhance = (EnhanceController)StageManager.GetStage(SID.EnhanceController);
			// Every card is shown before p1 is tapped.
			enhance.OnShowAll();
			// The first tap picks the eater and moves the screen to choosing food.
			Tap(enhance, "p1");
			Assert.Equal(EnhanceController.EnhanceStatus.Food, enhance.Status);
			Assert.Equal("p1", enhance.EaterCard.PlayerID);
			Tap(enhance, "p3");
			Tap(enhance, "p5");
			// The costs: p3 ceil(500 / 30) = 17; p5 ceil((100 + 40 * 0.2) / 30) = 4, plus 2 for
			// each level over 1.
			Assert.Equal("25", enhance.enhanceBtnInfoObj.BuyBtn.UICost.text);
			// Two foods chosen; the 8 after the slash is the same in every enhance assert here.
			Assert.Equal("2 / 8", enhance.SelectFoodNumder.text);

			enhance.OnEnhance();
			// p3 leaving the card data shows the reply has been applied.
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p3") == null);

			Assert.Equal(new[] { "{\"host\":\"p1\",\"sacrifice\":[\"p3\",\"p5\"]}" }, Sent(61));
			Assert.Null(Datas.PlayerData.GetPlayerByPlayerId("p5"));
			PlayerDB eater = Datas.PlayerData.GetPlayerByPlayerId("p1");
			// Level and exp are the reply's, not worked out by the screen.
			Assert.Equal(3, eater.Level);
			Assert.Equal(350, eater.Exp);
			// p4, of Wu and never tapped, is kept.
			Assert.NotNull(Datas.PlayerData.GetPlayerByPlayerId("p4"));
			// The food choice is cleared once the enhance is done.
			Assert.Equal("0 / 8", enhance.SelectFoodNumder.text);
		}

		[Fact]
		public void AutoFeedingTakesExperienceCardsOfTheCardsCampUntilItWouldReachItsTopLevel()
		{
			// Seven experience cards of Wei, p1's camp, and one of Shu. Each of Wei's gives 750 exp;
			// the top level, 10, needs 4500.
			SBSettings.Players.SetData(Rows("{'1001':" + PlayerRow(1001, 1, 1, 2) + ",'1003':" + PlayerRow(1003, 1, 2, 1) + ",'1005':" + PlayerRow(1005, 2, 2, 1) + "}"));
			// s1 is a 1005 experience card of Shu, which auto-feeding must pass over.
			List<string> cards = new List<string> { "'p1':" + Card(1001), "'s1':" + Card(1005) };
			for (int i = 1; i <= 7; i++)
			{
				cards.Add("'e" + i + "':" + Card(1003));
			}
			GivePlayer(string.Join(",", cards));
			EnhancePrefab();

			Run(StageManager.AddStage(SID.EnhanceController));
			EnhanceController enhance = (EnhanceController)StageManager.GetStage(SID.EnhanceController);
			enhance.OnShowAll();
			Tap(enhance, "p1");
			// One is picked by hand first; auto-feeding adds to it and does not pick it again.
			Tap(enhance, "e1");
			// Runs with p1 as eater and e1 already chosen.
			enhance.OnAutoEatFood();

			// Six bring it to 4500 exp.
			Assert.Equal("6 / 8", enhance.SelectFoodNumder.text);
			// e1 plus five more: 6 × 750 = 4500, the exp Level row 10 asks for level 10, so a
			// seventh Wei card stays out. The cost below is 6 × 17 = 102.
			Assert.Equal("10", enhance.enhanceEaterLvInfoObj.AfterLevel.text);
			// Each costs ceil(500 / 30) = 17.
			Assert.Equal("102", enhance.enhanceBtnInfoObj.BuyBtn.UICost.text);
			// The reply sets the card at 4500 exp and level 10.
			Reply(61, 0, "['1',4500,[],10]");
			enhance.OnEnhance();
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("e1") == null);
			// The sacrifice list is parsed back because the test does not fix which Wei cards are
			// taken or their order.
			Json sacrifice = Json.Parse(Sent(61)[0])["sacrifice"];
			Assert.Equal(6, sacrifice.Count);
			HashSet<string> eaten = new HashSet<string>();
			foreach (Json card in sacrifice)
			{
				Assert.StartsWith("e", card.StringValue);
				// HashSet.Add returns false on a repeat, so no card may be sent twice; the "e"
				// prefix keeps p1 and s1 out.
				Assert.True(eaten.Add(card.StringValue));
			}
		}

		#endregion

		#region Evolution

		private EvolutionController EvolutionPrefab()
		{
			// Adds to the card list a second page selector under PageBtn, the evolution button
			// with its cost Text, and the glove count, buttons and panel. It also adds the camp
			// show objects, the rates block, and the eater and sacrifice slots under EvEater and
			// EvDuck, and places the success and fail effects under Prefab/Effect.
			EvolutionController prefab = CardListPrefab<EvolutionController>("EvolutionController");
			GameObject root = prefab.gameObject;
			GameObject pages = Child(root, "PageBtn", typeof(RectTransform));
			CommonPageSelector selector = pages.AddComponent<Pages>();
			selector.BtnFirst = Child(pages, "First", typeof(RectTransform)).AddComponent<ButtonEx2>();
			selector.BtnPrev = Child(pages, "Prev", typeof(RectTransform)).AddComponent<ButtonEx2>();
			selector.BtnNext = Child(pages, "Next", typeof(RectTransform)).AddComponent<ButtonEx2>();
			selector.BtnLast = Child(pages, "Last", typeof(RectTransform)).AddComponent<ButtonEx2>();
			prefab.EvolutionTop = Child(root, "EvolutionTop").AddComponent<BaseStage>();
			prefab.EvolutionBtn = Child(root, "Evolution", typeof(RectTransform)).AddComponent<SpendResourceButton>();
			prefab.EvolutionBtn.UICost = Child(prefab.EvolutionBtn.gameObject, "Cost", typeof(RectTransform)).AddComponent<Text>();
			prefab.GoldGloveNum = Child(root, "Gloves", typeof(RectTransform)).AddComponent<Text>();
			prefab.UseGoldGloveBtn = Child(root, "UseGlove", typeof(RectTransform)).AddComponent<GrayButtonWithChildren>();
			prefab.BuyGoldGloveBtn = Child(root, "BuyGlove", typeof(RectTransform)).AddComponent<GrayButtonWithChildren>();
			prefab.UseGoldGlovePanel = Child(root, "GlovePanel");
			foreach (string show in new[] { "ShowAll", "ShowWei", "ShowShu", "ShowWu", "ShowOther", "ShowHan" })
			{
				// Set by reflection from the names; GetField finds only public fields, so a name
				// the type lacks gives null and the SetValue call throws.
				typeof(EvolutionController).GetField(show).SetValue(prefab, Child(root, show));
			}
			EvolutionBaseObj rates = Child(root, "Rates").AddComponent<EvolutionBaseObj>();
			rates.EvolutionRate = Child(rates.gameObject, "Rate", typeof(RectTransform)).AddComponent<Text>();
			rates.PotentialUpgradeRate = Child(rates.gameObject, "Growth", typeof(RectTransform)).AddComponent<Text>();
			rates.SuccessTip = Child(rates.gameObject, "SuccessTip");
			rates.UIRate = Child(rates.gameObject, "Progress", typeof(RectTransform)).AddComponent<Text>();
			rates.UIBeforeBar = Child(rates.gameObject, "BeforeBar", typeof(RectTransform)).AddComponent<Image>();
			rates.UIAfterBar = Child(rates.gameObject, "AfterBar", typeof(RectTransform)).AddComponent<Image>();
			prefab.EvBaseObj = rates;
			foreach (string slot in new[] { "EvEater", "EvDuck" })
			{
				Child(Child(Child(Child(root, slot), "card0"), "card_position"), "CardInfo", typeof(RectTransform)).AddComponent<MediumArt>();
			}
			Place("Prefab/Effect/EffectSuccess", Make("EffectSuccess"));
			Place("Prefab/Effect/EffectFail", Make("EffectFail"));
			// A grade 1 card of quality 1 evolves up to grade 3, from player level 1, for 500 money;
			// a grade 1 sacrifice gives it half a chance, and each failure adds a tenth of that to its
			// progress.
			SBSettings.Const.SetData(Rows("{'1':{'id':1,'value':10},'2':{'id':2,'value':10},'10':{'id':10,'value':1},'11':{'id':11,'value':1},"
				+ "'71':{'id':71,'value':500},'91':{'id':91,'value':0.1},'162':{'id':162,'value':1},'171':{'id':171,'value':3},"
				+ "'1101':{'id':1101,'value':0.1}}"));
			// One grade-up row: a grade 1 host with a grade 1 sacrifice at rate 50, the "50" the
			// evolve test reads.
			SBSettings.GradeUp.SetData(Rows("{'1':{'id':1,'host':1,'sacrifice':1,'rate':50}}"));
			// Growth row 0, with sacrifice_0 at 20.
			SBSettings.PotentialUpgrade.SetData(Rows("{'0':{'id':0,'sacrifice_0':20}}"));
			return prefab;
		}

		[Fact]
		public void EvolvingACardAtItsTopLevelSacrificesACopyAndRaisesItsGrade()
		{
			// p1, at the top level of grade 1, is evolved with its copy p5; p4 is another card.
			GivePlayer("'p1':" + Card(1001, 10, 4500, 1, 30) + ",'p5':" + Card(1001) + ",'p4':" + Card(1004, 10));
			// 800 pays the 500 of Const 71 and leaves 300.
			Datas.UserData.Money = 800;
			EvolutionPrefab();
			// r [1,0] goes with success in the asserts below; change [[2,-500]] takes the money.
			Reply(120, 0, "{'r':[1,0],'change':[[2,-500]]}");

			// Show with a player id opens the screen with that card already as eater.
			Run(EvolutionController.Show("p1"));
			EvolutionController evolution = (EvolutionController)StageManager.GetStage(SID.EvolutionController);
			Assert.Equal("p1", evolution.EaterCard.PlayerID);
			// The copy is the only sacrifice offered.
			Assert.NotNull(Listed(evolution, "p5"));
			Assert.Null(Listed(evolution, "p4"));
			// Tapping the copy makes it the sacrifice and fills the rates block.
			Tap(evolution, "p5");
			Assert.Equal("50", evolution.EvBaseObj.EvolutionRate.text);
			Assert.Equal("30", evolution.EvBaseObj.PotentialUpgradeRate.text);
			// 35% is the progress 30 plus a tenth of the rate 50, the same value one failure
			// leaves it at in the next test.
			Assert.Equal("35%", evolution.EvBaseObj.UIRate.text);
			Assert.Equal("500", evolution.EvolutionBtn.UICost.text);

			evolution.OnEvolution();
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p5") == null);

			// prevent is 0 with no glove turned on.
			Assert.Equal(new[] { "{\"host\":\"p1\",\"sacrifice\":\"p5\",\"prevent\":0}" }, Sent(120));
			PlayerDB card = Datas.PlayerData.GetPlayerByPlayerId("p1");
			// Grade 2 now, with level back to 1 and exp and progress back to 0.
			Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { card.Born, card.Level, card.Exp, card.EvolutionBase });
			Assert.Equal(300, Datas.UserData.Money);
			// The sacrifice slot is emptied once its card is gone.
			Assert.Null(evolution.DuckCard.PlayerInfo);
		}

		[Fact]
		public void AFailedEvolutionAddsToTheCardsProgressAndTheGloveKeepsTheSacrifice()
		{
			// p1 at its top level with progress 30; p5 and p6 are copies of it.
			GivePlayer("'p1':" + Card(1001, 10, 4500, 1, 30) + ",'p5':" + Card(1001) + ",'p6':" + Card(1001));
			// One glove; the change [[18,-1]] in the reply takes it.
			Datas.UserData.GradeupPearl = 1;
			EvolutionPrefab();
			// r [0,0] is a failure.
			Reply(120, 0, "{'r':[0,0],'change':[[18,-1]]}");

			Run(EvolutionController.Show("p1"));
			EvolutionController evolution = (EvolutionController)StageManager.GetStage(SID.EvolutionController);
			Tap(evolution, "p5");
			// Turning the glove on before evolving is what sends prevent 1.
			evolution.OnUseGradeupPearl();
			evolution.OnEvolution();
			// Two waits: first for the request, then for the failure to show in the progress, 30 +
			// 5 = 35.
			Settle(() => Sent(120).Count == 1);
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p1").EvolutionBase == 35);

			Assert.Equal("{\"host\":\"p1\",\"sacrifice\":\"p5\",\"prevent\":1}", Sent(120)[0]);
			Assert.Equal(0, Datas.UserData.GradeupPearl);
			// The glove kept p5, and it stays in the sacrifice slot.
			Assert.NotNull(Datas.PlayerData.GetPlayerByPlayerId("p5"));
			Assert.Equal("p5", evolution.DuckCard.PlayerID);
			Assert.Equal(1, Datas.PlayerData.GetPlayerByPlayerId("p1").Born);

			// The glove used up, the next failure costs the sacrifice.
			Reply(120, 0, "{'r':[0,0],'change':[]}");
			// The same p5 goes again, now with prevent 0.
			evolution.OnEvolution();
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p5") == null);

			Assert.Equal("{\"host\":\"p1\",\"sacrifice\":\"p5\",\"prevent\":0}", Sent(120)[1]);
			// 35 + 5 = 40.
			Assert.Equal(40, Datas.PlayerData.GetPlayerByPlayerId("p1").EvolutionBase);
			Assert.Null(evolution.DuckCard.PlayerInfo);
		}

		#endregion

		#region Grant

		private static EnhanceEnergyBar Bar(GameObject root, string name)
		{
			// One bar per stat: the initial, added, total and maximum Texts and the fill Image;
			// the grant test reads UIAddEnergy of the power bar.
			EnhanceEnergyBar bar = Child(root, name).AddComponent<EnhanceEnergyBar>();
			bar.UIInitialEnergy = Child(bar.gameObject, "Initial", typeof(RectTransform)).AddComponent<Text>();
			bar.UIAddEnergy = Child(bar.gameObject, "Add", typeof(RectTransform)).AddComponent<Text>();
			bar.UITotalEnergy = Child(bar.gameObject, "Total", typeof(RectTransform)).AddComponent<Text>();
			bar.UIMaxAddEnergy = Child(bar.gameObject, "Max", typeof(RectTransform)).AddComponent<Text>();
			bar.UIEnergyBar = Child(bar.gameObject, "Bar", typeof(RectTransform)).AddComponent<Image>();
			return bar;
		}

		private GrantController GrantPrefab()
		{
			// The grant screen: four sub-stages (top, eater, item, bounce message), the eater and
			// two bounce buttons, the two panels, and one bar per stat. Its UseEffect has four Tip
			// Texts under Container, one per stat; the screen's copy of it is found later as
			// UseEffect(Clone), the name Unity gives a copy.
			GameObject root = Make("GrantController", typeof(RectTransform));
			GrantController prefab = root.AddComponent<GrantController>();
			prefab.GrantTop = Child(root, "GrantTop").AddComponent<BaseStage>();
			prefab.GrantEater = Child(root, "GrantEater").AddComponent<BaseStage>();
			prefab.GrantItem = Child(root, "GrantItem").AddComponent<BaseStage>();
			prefab.GrantBounceMsg = Child(root, "GrantBounce").AddComponent<BaseStage>();
			prefab.EaterBtn = Child(root, "Eater", typeof(RectTransform)).AddComponent<Button>();
			prefab.GrantBounceBtn1 = Child(root, "Bounce1", typeof(RectTransform)).AddComponent<Button>();
			prefab.GrantBounceBtn2 = Child(root, "Bounce2", typeof(RectTransform)).AddComponent<Button>();
			prefab.EaterPanel = Child(root, "EaterPanel");
			prefab.ItemPanel = Child(root, "ItemPanel");
			prefab.ContactBar = Bar(root, "Contact");
			prefab.PowerBar = Bar(root, "Power");
			prefab.AgilityBar = Bar(root, "Agility");
			prefab.MentalBar = Bar(root, "Mental");
			Child(Child(Child(Child(root, "CardMedium"), "card0"), "card_position"), "CardInfo", typeof(RectTransform)).AddComponent<MediumArt>();
			GameObject effect = Make("UseEffect", typeof(RectTransform));
			GameObject tips = Child(effect, "Container", typeof(RectTransform));
			for (int i = 0; i < 4; i++)
			{
				Child(tips, "Tip" + i, typeof(RectTransform)).AddComponent<Text>();
			}
			prefab.UseEffect = effect;
			Place("Prefab/Stage/GrantController", prefab.gameObject);
			// Item 21 adds 3 power; a grade 1 card may be granted half of its upgrade points at the
			// top level (10) and its base (10).
			SBSettings.EnhanceItem.SetData(Rows("{'21':{'id':21,'name':1942,'ability':2,'mete':3,'icon':'x=1_0'}}"));
			// Const 151 at 50 and Const 1 at 10 set the grant cap the comment above gives; Const
			// 10 is the upgrade points per level.
			SBSettings.Const.SetData(Rows("{'1':{'id':1,'value':10},'10':{'id':10,'value':1},'151':{'id':151,'value':50}}"));
			// 412 to 415 are the tip texts in the bars' order of contact, power, agility and
			// mental, which is why Tip1 shows the power line.
			SBSettings.String.SetData(Rows("{'412':{'id':412,'msg':'contact +{0}'},'413':{'id':413,'msg':'power +{0}'},"
				+ "'414':{'id':414,'msg':'agility +{0}'},'415':{'id':415,'msg':'mental +{0}'},'1942':{'id':1942,'msg':'Power book'}}"));
			return prefab;
		}

		[Fact]
		public void GrantingUsesTheItemsQueuedForACardAndAddsWhatTheyRaiseToItsGains()
		{
			GivePlayer("'p1':" + Card(1001));
			GrantPrefab();
			// The reply takes 3 of item 21, the amount queued.
			Reply(122, 0, "[[11,[21,-3]]]");

			Run(GrantController.Show());
			GrantController grant = (GrantController)StageManager.GetStage(SID.GrantController);
			// A loose card holding p1, passed to OnSelectEater as if picked from a list.
			MediumArt picked = Make("Picked").AddComponent<MediumArt>();
			picked.ResetCard(Datas.PlayerData.GetPlayerByPlayerId("p1"));
			grant.OnSelectEater(picked);
			// Confirming the eater moves the screen to choosing items.
			grant.OnEnterEater();
			Assert.Equal(GrantController.GrantStatus.EnhanceItem, grant.Status);
			// The item list's plus button queues three of item 21.
			grant.SetUsedItemNum(21, 3);
			Assert.True(grant.IsSelectItem());
			// 3 items × 3 power each = +9.
			Assert.Equal("+9", grant.PowerBar.UIAddEnergy.text);

			grant.OnGrant();
			// The gain is in once EnhancePower reaches 9.
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p1").EnhancePower == 9);

			Assert.Equal(new[] { "{\"host\":\"p1\",\"item\":[[21,3]]}" }, Sent(122));
			// The queue is empty after the grant.
			Assert.False(grant.IsSelectItem());
			// Tip1 under the copied effect gives "power +9" from String 413.
			Text shown = grant.transform.Find("UseEffect(Clone)/Container/Tip1").GetComponent<Text>();
			Assert.Equal("power +9", shown.text);
		}

		[Fact]
		public void TakingTheGrantsBackCostsTheirSumAtTheRateOfTheCurrencyPaidAndClearsTheCardsGains()
		{
			// p1 holds 4 contact and 9 power granted.
			GivePlayer("'p1':" + Card(1001, gains: "4,9,0,0"));
			// Enough to pay the 130 in money.
			Datas.UserData.Money = 1000;
			GrantPrefab();
			// 4353 and 4355 give 10 money or 0.25 gold for each point granted.
			SBSettings.Const.SetData(Rows("{'1':{'id':1,'value':10},'10':{'id':10,'value':1},'151':{'id':151,'value':50},"
				+ "'4353':{'id':4353,'value':10},'4355':{'id':4355,'value':0.25}}"));
			// The reply takes the 130 money.
			Reply(124, 0, "[[2,-130]]");

			Run(GrantController.Show());
			GrantController grant = (GrantController)StageManager.GetStage(SID.GrantController);
			MediumArt picked = Make("Picked").AddComponent<MediumArt>();
			picked.ResetCard(Datas.PlayerData.GetPlayerByPlayerId("p1"));
			grant.OnSelectEater(picked);
			// 13 granted: 130 money, or 3.25 gold rounded up.
			Assert.Equal(130, grant.GetBounceCost(ResourceItemType.MONEY));
			Assert.Equal(4, grant.GetBounceCost(ResourceItemType.GOLD));

			// retrieve 0 goes with paying in money.
			grant.OnGrantBounce(ResourceItemType.MONEY);
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p1").EnhancePower == 0);

			Assert.Equal(new[] { "{\"host\":\"p1\",\"retrieve\":0}" }, Sent(124));
			// 1000 − 130 = 870.
			Assert.Equal(870, Datas.UserData.Money);
			Assert.Equal(0, Datas.PlayerData.GetPlayerByPlayerId("p1").EnhanceContact);
			// With nothing granted left, the cost falls to 0.
			Assert.Equal(0, grant.GetBounceCost(ResourceItemType.MONEY));
		}

		#endregion

		#region Firing

		[Fact]
		public void FiringSellsTheCardsChosenForTheSumOfTheirPricesAfterTheConfirm()
		{
			// p9 plays in the team, so it cannot be sold.
			GivePlayer("'p1':" + Card(1001) + ",'p2':" + Card(1002) + ",'p3':" + Card(1003) + ",'p9':" + Card(1004), new[] { "p9" });
			// Enough money that the sale only adds to it.
			Datas.UserData.Money = 1000;
			// 38 is the level prefix and 16024 the confirm text: {0} is the first card as Lv.1
			// followed by its name, {1} the count.
			SBSettings.String.SetData(Rows("{'38':{'id':38,'msg':'Lv.'},'16024':{'id':16024,'msg':'Fire {0} and {1} cards?'}}"));
			// The firing screen is the card list plus its top stage, the sell button and the money
			// Text.
			FiredController prefab = CardListPrefab<FiredController>("FiredController");
			prefab.FiredTop = Child(prefab.gameObject, "FiredTop").AddComponent<BaseStage>();
			prefab.SellBtn = Child(prefab.gameObject, "Sell", typeof(RectTransform)).AddComponent<GrayButtonWithChildren>();
			prefab.SellMoney = Child(prefab.gameObject, "Money", typeof(RectTransform)).AddComponent<Text>();
			// An empty reply body; the 300 added comes from the sell prices, not from the reply.
			Reply(123, 0, "{}");

			Run(FiredController.Show());
			FiredController fired = (FiredController)StageManager.GetStage(SID.FiredController);
			Assert.Null(Listed(fired, "p9"));
			Tap(fired, "p1");
			Tap(fired, "p3");
			// p1's 200 for two stars plus p3's 100 for one.
			Assert.Equal("300", fired.SellMoney.text);
			Assert.True(fired.SellBtn.EnableButton);

			fired.OnSell();
			// OnSell only asks; nothing is sent before the OK.
			Assert.Equal("Fire Lv.1Cao Cao and 2 cards?", Assert.Single(Messages()));
			Assert.Empty(Sent(123));
			// OK on the confirm is what sends the request.
			_messages.GetComponentInChildren<Window>().OnEnter();
			Settle(() => Datas.PlayerData.GetPlayerByPlayerId("p1") == null);

			Assert.Equal(new[] { "{\"fired\":[\"p1\",\"p3\"]}" }, Sent(123));
			Assert.Null(Datas.PlayerData.GetPlayerByPlayerId("p3"));
			Assert.NotNull(Datas.PlayerData.GetPlayerByPlayerId("p2"));
			// 1000 + 300.
			Assert.Equal(1300, Datas.UserData.Money);
			// The sum resets, and the sold card leaves the list.
			Assert.Equal("0", fired.SellMoney.text);
			Assert.Null(Listed(fired, "p1"));
		}

		#endregion

		#region Fragments

		/// <summary>
		/// The reward panel's prefab: its content and card slot.
		/// </summary>
		private DrawRewardPanel RewardPanelPrefab()
		{
			GameObject prefab = Make("DrawRewardPanel", typeof(RectTransform));
			DrawRewardPanel panel = prefab.AddComponent<DrawRewardPanel>();
			panel.Content = Child(prefab, "Content", typeof(RectTransform), typeof(Animation));
			panel.Cards = new[] { Child(panel.Content, "card0", typeof(RectTransform)) };
			Place("Prefab/Stage/DrawRewardPanel", prefab);
			return panel;
		}

		private FragmentController FragmentPrefab()
		{
			// The fragment screen: three Item slots under Content, and the ItemPrefab carrying
			// ChipArt that the list copies. It also has the top and change-message stages, the
			// gold and silver universal panels with their count Texts, and the glove count and
			// button. The rest are the can-change toggle, the show objects, and the player, glove
			// and empty fragment panels, the empty one with its two images.
			GameObject root = Make("FragmentController", typeof(RectTransform));
			FragmentController prefab = root.AddComponent<FragmentController>();
			prefab.Content = Child(root, "Content", typeof(RectTransform)).transform;
			for (int i = 0; i < 3; i++)
			{
				Child(prefab.Content.gameObject, "Item" + i, typeof(RectTransform));
			}
			prefab.ItemPrefab = Make("Chip", typeof(RectTransform), typeof(ChipArt));
			prefab.FragmentTop = Child(root, "FragmentTop").AddComponent<BaseStage>();
			prefab.FragmentChangeMsg = Child(root, "FragmentChangeMsg").AddComponent<BaseStage>();
			prefab.GoldUniversalChipPanel = Child(root, "GoldPanel");
			prefab.SilverUniversalChipPanel = Child(root, "SilverPanel");
			prefab.GoldUniversalChipInfo = Child(root, "Gold", typeof(RectTransform)).AddComponent<Text>();
			prefab.SilverUniversalChipInfo = Child(root, "Silver", typeof(RectTransform)).AddComponent<Text>();
			prefab.GoldGloveChipInfo = Child(root, "Glove", typeof(RectTransform)).AddComponent<Text>();
			prefab.FilterCanChangeTog = Child(root, "CanChange", typeof(RectTransform)).AddComponent<Toggle>();
			prefab.GoldGloveChangeBtn = Child(root, "GloveChange", typeof(RectTransform)).AddComponent<GrayButtonWithChildren>();
			prefab.ShowSilver = Child(root, "ShowSilver");
			prefab.ShowGold = Child(root, "ShowGold");
			prefab.ShowGod = Child(root, "ShowGod");
			prefab.ShowGoldGlove = Child(root, "ShowGoldGlove");
			prefab.PlayerChipPanel = Child(root, "PlayerChips");
			prefab.GoldenGlovesChipPanel = Child(root, "GloveChips");
			prefab.NoChipPanel = Child(root, "NoChips");
			Child(prefab.NoChipPanel, "Img_Chip");
			Child(prefab.NoChipPanel, "Img_Chip2");
			Place("Prefab/Stage/FragmentController", root);
			SBSettings.Const.SetData(Rows("{'55':{'id':55,'value':10}}"));
			return prefab;
		}

		[Fact]
		public void TradingFragmentsForACardSpendsThemAndShowsTheCardOnTheRewardPanel()
		{
			GivePlayer("'p1':" + Card(1001));
			// sc 3 is the silver count the screen shows; ls holds 12 fragments of card 1004.
			Datas.ChipData.SetData(Rows("{'gc':0,'sc':3,'gpc':0,'ls':{'1004':12}}"));
			FragmentPrefab();
			RewardPanelPrefab();
			// pay takes 10 fragments of 1004 under type 24; get gives the card p7 under type 13.
			Reply(572, 0, "{'pay':[[24,[1004,-10]]],'get':[[13,['p7'," + Card(1004) + "]]]}");

			Run(FragmentController.Show());
			FragmentController fragments = (FragmentController)StageManager.GetStage(SID.FragmentController);
			// The silver fragments are listed first: Sun Quan's twelve.
			ChipObj listed = Array.Find(fragments.Content.GetComponentsInChildren<ChipArt>(), c => c.Info.CardId == 1004);
			Assert.Equal(12, listed.Info.Count);
			Assert.Equal("3", fragments.SilverUniversalChipInfo.text);
			// Choosing the entry first, then OnChange(10, 0) sends the trade.
			fragments.OnSendChangeChipMessage(new object[] { listed.Info });
			fragments.OnChange(10, 0);
			Settle(() => StageManager.HasStage(SID.DrawRewardPanel)
				&& ((DrawRewardPanel)StageManager.GetStage(SID.DrawRewardPanel)).Cards[0].GetComponentInChildren<BigArt>() != null);
			DrawRewardPanel reward = (DrawRewardPanel)StageManager.GetStage(SID.DrawRewardPanel);

			// The request body is only the card id.
			Assert.Equal(new[] { "1004" }, Sent(572));
			// 12 − 10 = 2.
			Assert.Equal(2, Datas.ChipData.GetChipCount(1004));
			Assert.Equal(1004, Datas.PlayerData.GetPlayerByPlayerId("p7").CardId);
			Assert.Equal("p7", reward.Cards[0].GetComponentInChildren<BigArt>().PlayerID);
			// The choice is cleared, and the list's entry shows the new count.
			Assert.Null(fragments.SelectChipInfo);
			Assert.Equal(2, Array.Find(fragments.Content.GetComponentsInChildren<ChipArt>(), c => c.Info.CardId == 1004).Info.Count);

			// The reward panel closes on OnCancel.
			reward.OnCancel();
			Settle(() => !StageManager.HasStage(SID.DrawRewardPanel));
		}

		#endregion

		#region Team editor

		/// <summary>
		/// Nine card slots, slot0 to slot8, each holding its card under card_position.
		/// </summary>
		private static Transform[] Slots(GameObject parent)
		{
			// Returns the card_position transforms, not the slot objects; TeamCards and OrderCards
			// hold these.
			Transform[] slots = new Transform[9];
			for (int i = 0; i < 9; i++)
			{
				GameObject position = Child(Child(parent, "slot" + i, typeof(RectTransform)), "card_position", typeof(RectTransform));
				Child(position, "CardInfo", typeof(RectTransform)).AddComponent<MediumArt>();
				slots[i] = position.transform;
			}
			return slots;
		}

		/// <summary>
		/// Tells when the two cards swapped have flown into each other's slots.
		/// </summary>
		private static Func<bool> Moved(TeamEditorTeamPanel panel)
		{
			// Only slots 0 and 1 are looked at, the pair every swap here uses.
			return () => panel.TeamCards[0].Find("CardInfo") != null && panel.TeamCards[1].Find("CardInfo") != null;
		}

		/// <summary>
		/// The wide card the replace screen lists: it draws nothing, and keeps what it was given.
		/// </summary>
		private class ReplaceArt : ReplaceCard
		{
			protected override void InitialCardInfo()
			{
			}
		}

		private TeamEditorController TeamEditorPrefab()
		{
			// The editor root holds the replace list and the team panel. The replace list is a
			// card list from CardListPrefab, parented under the root. The team panel has fielder
			// slots under CardPanel/FielderObjs, an empty PitcherObjs, a prompt Text, the batting
			// order slots, and the edit panel with its Text and replace, copy, paste and cancel
			// buttons. The page, point, hint and select-block objects complete it.
			GameObject root = Make("TeamEditorController", typeof(RectTransform));
			TeamEditorController prefab = root.AddComponent<TeamEditorController>();
			TeamEditorReplace replace = CardListPrefab<TeamEditorReplace>("TeamEditorReplace");
			replace.transform.SetParent(root.transform, false);
			// Replaces the MediumArt prefab CardListPrefab set, so the replace list is made of
			// ReplaceCard entries.
			replace.CardPrefab = Make("ReplaceCard", typeof(RectTransform), typeof(ReplaceArt));
			prefab.TeamEditorReplace = replace;
			GameObject panelObj = Child(root, "TeamEditorTeamPanel", typeof(RectTransform));
			TeamEditorTeamPanel panel = panelObj.AddComponent<TeamEditorTeamPanel>();
			prefab.TeamEditorTeamPanel = panel;
			panel.TeamEditorTop = Child(panelObj, "TeamEditorTop").AddComponent<BaseStage>();
			GameObject cards = Child(panelObj, "CardPanel", typeof(RectTransform));
			panel.CardPanel = cards.transform;
			panel.TeamCards = Slots(Child(cards, "FielderObjs", typeof(RectTransform)));
			Child(cards, "PitcherObjs", typeof(RectTransform));
			Child(Child(Child(cards, "ScrollViewPage"), "Prompt"), "Text", typeof(RectTransform)).AddComponent<Text>();
			Child(panelObj, "maskContainer");
			GameObject order = Child(panelObj, "OrderCardPanel", typeof(RectTransform));
			panel.OrderCardPanel = order.transform;
			panel.OrderCards = Slots(Child(order, "Order", typeof(RectTransform)));
			GameObject edit = Child(panelObj, "EditPanel", typeof(RectTransform));
			panel.EditPanel = edit.transform;
			Child(edit, "Text", typeof(RectTransform)).AddComponent<Text>();
			Child(edit, "Button_Replace", typeof(RectTransform)).AddComponent<GrayButtonWithChildren>();
			foreach (string button in new[] { "Button_Copy", "Button_Paste", "Button_Cancel" })
			{
				Child(edit, button, typeof(RectTransform)).AddComponent<Button>();
			}
			panel.ButtonNext = Child(panelObj, "Next");
			panel.ButtonLast = Child(panelObj, "Last");
			panel._mainPoint = Child(panelObj, "Point", typeof(RectTransform));
			panel._subPoints = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				panel._subPoints[i] = Child(panelObj, "Point" + i, typeof(RectTransform));
			}
			panel._canChangeHint = Child(panelObj, "CanChange");
			panel.SelectBlock = Child(panelObj, "SelectBlock", typeof(RectTransform));
			panel.SelectHitterBlock = Child(panelObj, "SelectHitterBlock", typeof(RectTransform));
			// Only the editor root is placed here; the replace list goes with it as a child.
			Place("Prefab/Stage/TeamEditorController", root);
			// A second team opens at level 5, the third at level 50.
			SBSettings.Const.SetData(Rows("{'9001':{'id':9001,'value':5},'9002':{'id':9002,'value':50},'9003':{'id':9003,'value':50},"
				+ "'9004':{'id':9004,'value':50},'9005':{'id':9005,'value':50}}"));
			// 1951 is the team label and 418 the text for a team not yet open.
			SBSettings.String.SetData(Rows("{'418':{'id':418,'msg':'{1} at level {0}'},'1951':{'id':1951,'msg':'Team '}}"));
			return prefab;
		}

		[Fact]
		public void TheTeamEditorSwapsFieldersAndPitchersCopiesATeamOntoAnotherAndSavesTheTeamsChanged()
		{
			// Team 1 plays fielders f1 to f9, batting in that order, and pitchers r1 to r9; team 2 is
			// still on the server.
			List<string> cards = new List<string>();
			string[] fielders = new string[9];
			string[] pitchers = new string[9];
			for (int i = 0; i < 9; i++)
			{
				fielders[i] = "f" + (i + 1);
				pitchers[i] = "r" + (i + 1);
				cards.Add("'" + fielders[i] + "':" + Card(1001));
				cards.Add("'" + pitchers[i] + "':" + Card(1002));
			}
			// f1 to f9 are 1001 fielders and r1 to r9 1002 pitchers; passing both fills every
			// place.
			GivePlayer(string.Join(",", cards), fielders, pitchers);
			TeamEditorPrefab();
			// Team 2's empty lineup: nine empty batting places, no positions, nine empty pitchers.
			Reply(472, 0, "{'h':" + Nine() + ",'f':{},'p':" + Nine() + "}");
			// The first save is refused with the team-change status.
			Reply(52, RID_STATUS.RID_TEAM_MEMBER_CHANGE_INVALID, "{}");

			Run(TeamEditorController.Show());
			TeamEditorController editor = (TeamEditorController)StageManager.GetStage(SID.TeamEditorController);
			TeamEditorTeamPanel panel = (TeamEditorTeamPanel)editor.TeamEditorTeamPanel;
			// Opening asks for team 2 as {"id":2}; once answered, team index 1 exists.
			Assert.Equal(new[] { "{\"id\":2}" }, Sent(472));
			Assert.True(Datas.PlayerData.ContainsTeam(1));
			Assert.Equal("f1", panel.TeamCards[0].GetComponentInChildren<MediumArt>().PlayerID);

			// The infield: the first baseman and the second baseman change places.
			panel.OnSelectCard(0);
			panel.OnSelectCard(1);
			Settle(Moved(panel));
			// Position 1 now holds f2 and position 2 holds f1.
			Assert.Equal("f2", Datas.PlayerData.Fielders[0]["1"].StringValue);
			Assert.Equal("f1", Datas.PlayerData.Fielders[0]["2"].StringValue);
			// The pitchers: the first two starters change places.
			editor.OnEditorPitcher();
			// Switching to pitchers shows PitcherObjs; the same slot indices then pick pitchers.
			Settle(() => panel.CardPanel.Find("PitcherObjs").gameObject.activeSelf);
			panel.OnSelectCard(0);
			panel.OnSelectCard(1);
			Settle(Moved(panel));
			// The pitchers as an array: r2 and r1 swapped, the rest in place.
			Assert.Equal("[\"r2\",\"r1\",\"r3\",\"r4\",\"r5\",\"r6\",\"r7\",\"r8\",\"r9\"]", Datas.PlayerData.Pitchers[0].ToString());
			// Team 0 is marked as changed.
			Assert.True(editor.IsEditor(0));

			// Team 1 is copied onto team 2.
			panel.OnCopyTeam();
			// OnNext moves to team index 1 before the paste.
			panel.OnNext();
			Assert.Equal(1, Datas.PlayerData.CurrectTeamNum);
			panel.OnPasteTeam();
			// After the paste, team 2's pitchers and positions equal team 1's.
			Assert.Equal(Datas.PlayerData.Pitchers[0].ToString(), Datas.PlayerData.Pitchers[1].ToString());
			Assert.Equal("f2", Datas.PlayerData.Fielders[1]["1"].StringValue);

			// The server refuses the save: its error comes up and the editor stays with both teams
			// still to save.
			Run(editor.OnBack());
			Settle(() => Messages().Count == 1);
			// The text checked is not one of the String rows this test sets.
			Assert.Equal(new[] { "陣容更動不合法" }, Messages());
			Assert.True(editor.gameObject.activeSelf);
			// After the refusal both teams still count as changed.
			Assert.True(editor.IsEditor(0) && editor.IsEditor(1));
			// A new reply with status 0 for the second try.
			Reply(52, 0, "{}");
			Run(editor.OnBack());
			Settle(() => Sent(52).Count == 2 && !editor.gameObject.activeSelf);

			// Both teams changed are saved, team 2 now chosen; the server counts teams from 1.
			Assert.Equal(Sent(52)[0], Sent(52)[1]);
			// Both requests carry the same body, so nothing changed between the tries.
			Json saved = Json.Parse(Sent(52)[1]);
			// use 2 is team index 1 plus 1.
			Assert.Equal(2, saved["use"].IntValue);
			for (int team = 1; team <= 2; team++)
			{
				// modify, indexed by team number, holds the position map at index 1 and the
				// pitchers at index 2.
				Assert.Equal("f2", saved["modify"][team][1]["1"].StringValue);
				Assert.Equal("r2", saved["modify"][team][2][0].StringValue);
			}
		}

		[Fact]
		public void LeavingWithATeamShortOfPitchersAsksAndGoingOnPutsTheTeamBackAndSavesNothing()
		{
			// Team 1 has its nine fielders but no pitchers.
			List<string> cards = new List<string>();
			string[] fielders = new string[9];
			for (int i = 0; i < 9; i++)
			{
				fielders[i] = "f" + (i + 1);
				cards.Add("'" + fielders[i] + "':" + Card(1001));
			}
			// No pitchers passed, so the pitcher list is nine empty places.
			GivePlayer(string.Join(",", cards), fielders);
			TeamEditorPrefab();
			// 16228 asks about one missing group and 16229 about two; 16230 and 16231 are the
			// group names put into them.
			SBSettings.String.SetData(Rows("{'1951':{'id':1951,'msg':'Team '},'16228':{'id':16228,'msg':'No {0}: leave?'},"
				+ "'16229':{'id':16229,'msg':'No {0} nor {1}: leave?'},'16230':{'id':16230,'msg':'pitchers'},'16231':{'id':16231,'msg':'fielders'}}"));
			Reply(472, 0, "{'h':" + Nine() + ",'f':{},'p':" + Nine() + "}");

			Run(TeamEditorController.Show());
			TeamEditorController editor = (TeamEditorController)StageManager.GetStage(SID.TeamEditorController);
			TeamEditorTeamPanel panel = (TeamEditorTeamPanel)editor.TeamEditorTeamPanel;
			panel.OnSelectCard(0);
			panel.OnSelectCard(1);
			Settle(Moved(panel));
			Assert.Equal("f2", Datas.PlayerData.Fielders[0]["1"].StringValue);

			Run(editor.OnBack());

			// Only pitchers are missing, so the one-group text is used, filled with "pitchers".
			Assert.Equal(new[] { "No pitchers: leave?" }, Messages());
			// OK leaves anyway.
			_messages.GetComponentInChildren<Window>().OnEnter();
			Settle(() => !editor.gameObject.activeSelf);
			// Leaving this way puts f1 and f2 back, clears the changed mark and sends no save.
			Assert.Equal("f1", Datas.PlayerData.Fielders[0][1].StringValue);
			Assert.Equal("f2", Datas.PlayerData.Fielders[0][2].StringValue);
			Assert.False(editor.IsEditor(0));
			Assert.Empty(Sent(52));
		}

		[Fact]
		public void ReplacingTheSecondFielderPutsTheCardChosenInItsSlotAndBattingPlaceAndShowsTheLineupAgain()
		{
			// Team 1 plays fielders f1 to f9, f2 batting first; f10 and the pitcher r1 sit out.
			List<string> cards = new List<string> { "'f10':" + Card(1004), "'r1':" + Card(1002) };
			// f10 is a 1004 fielder and r1 a 1002 pitcher, neither in the team.
			string[] fielders = new string[9];
			for (int i = 0; i < 9; i++)
			{
				fielders[i] = "f" + (i + 1);
				cards.Add("'" + fielders[i] + "':" + Card(1001));
			}
			GivePlayer(string.Join(",", cards), fielders);
			// Changed on the data before the editor opens.
			Datas.PlayerData.ExChangeHitter(0, 1, 0);
			TeamEditorPrefab();
			Reply(472, 0, "{'h':" + Nine() + ",'f':{},'p':" + Nine() + "}");

			Run(TeamEditorController.Show());
			TeamEditorController editor = (TeamEditorController)StageManager.GetStage(SID.TeamEditorController);
			TeamEditorTeamPanel panel = (TeamEditorTeamPanel)editor.TeamEditorTeamPanel;
			TeamEditorReplace replace = (TeamEditorReplace)StageManager.GetStage(SID.TeamEditorReplace);
			// Slot 1 is the second fielder, f2; OnReplacePlayer opens the replace list for it.
			panel.OnSelectCard(1);
			panel.OnReplacePlayer();
			Settle(() => replace.gameObject.activeSelf);
			// Only the fielder out of the team is offered.
			ReplaceCard card = Assert.Single(replace.Content.GetComponentsInChildren<ReplaceCard>());
			// r1 is a pitcher and f1 to f9 are in the team, so f10 is the only card offered.
			Assert.Equal("f10", card.PlayerID);

			// Choosing it closes the list and shows the team panel again.
			replace.OnSendClickCardMessage(new object[] { card });
			Settle(() => panel.gameObject.activeSelf);

			// f10 takes f2's position 2 and, since f2 batted first, the first batting place.
			Assert.Equal("f10", Datas.PlayerData.Fielders[0]["2"].StringValue);
			Assert.Equal("f10", Datas.PlayerData.Hitters[0][0].StringValue);
			Assert.True(editor.IsEditor(0));
			Assert.False(replace.gameObject.activeSelf);
			// The slot now shows the new card.
			Assert.Equal("f10", panel.TeamCards[1].GetComponentInChildren<MediumArt>().PlayerID);
		}

		#endregion
	}
}
