/*
 * Tests that drive the campaign's screens (war map, door chapters, station, activities, buildings,
 * mail and settings) through their own coroutines and buttons, with each command answered by a
 * local gateway. A new instance is made for each test, so the constructor builds the settings,
 * data, stage manager and message window afresh and logs in last, and Dispose logs out, empties
 * the shared statics and destroys every object made. A test first gives the answers with Reply and
 * builds the screen's parts by hand, often as prefabs placed in Resources. It then runs the game's
 * coroutine or clicks its button, waits on a condition with Settle, and reads the commands sent
 * with Sent and the data the game kept. Objects made with Make or Part are tracked for
 * destruction; prefabs hang under a parent kept off; the stages live under the root named STAGES.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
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
	/// The campaign's screens as the player runs them: their requests go to a local server, and
	/// the tests read what came back into the game's data.
	/// </summary>
	public class CampaignTests : IDisposable
	{
		/// <summary>
		/// Both the name of the root object and the canvas name given to StageManager.Initialize,
		/// so the stages it shows are looked for under this root.
		/// </summary>
		private const string STAGES = "CampaignTestsCanvas";

		/// <summary>
		/// A stage prefab's stage: it keeps what it was shown with.
		/// </summary>
		private class Panel : BaseStage
		{
			/// <summary>
			/// Null until ShowStage runs; the tests read element 0 to see what a stage was opened
			/// with.
			/// </summary>
			public object[] Shown;

			/// <summary>
			/// Keeps the parameters and ends at once, so a test needs no real panel to see that the
			/// stage was opened and with what.
			/// </summary>
			public override IEnumerator ShowStage(SID fromSid, object[] param)
			{
				Shown = param;
				yield break;
			}
		}

		/// <summary>
		/// The info panel's soul slots; the stronghold's own parts are what is read here.
		/// </summary>
		private class Souls : NormalSubLevelInfo
		{
			/// <summary>
			/// Left empty so the card slots are not filled; only the stronghold's own parts are
			/// read in the test.
			/// </summary>
			protected override void InitialCardInfo()
			{
			}
		}

		/// <summary>
		/// The local server for one test: the constructor logs in through it and Dispose disposes
		/// it last, after every other step of the cleanup.
		/// </summary>
		private readonly Gateway _gateway = new Gateway();
		private readonly GameObject _root = new GameObject(STAGES);
		/// <summary>
		/// The parent MessageManager is initialized with; Message() looks for the window under it.
		/// </summary>
		private readonly GameObject _messages = new GameObject("CampaignTestsMessages");
		/// <summary>
		/// Everything Make and Part create, destroyed in Dispose so no object outlives its test.
		/// </summary>
		private readonly List<GameObject> _made = new List<GameObject>();
		/// <summary>
		/// Holds the prefabs: it stays off, so a prefab never wakes, and its copies do.
		/// </summary>
		private readonly GameObject _prefabs = new GameObject("CampaignTestsPrefabs");

		/// <summary>
		/// The order matters: player prefs are emptied before settings and data start, the string
		/// table is set before any refusal text is read, the stage manager is set up before a test
		/// binds or shows a stage, and the login comes after all of these.
		/// </summary>
		public CampaignTests()
		{
			PlayerPrefs.DeleteAll();
			SBSettings.ExInitialize();
			// The message texts the settings screens show on a refusal, keyed by id; the tests
			// compare the window's text with these.
			SBSettings.String.SetData(Json.Parse("{\"5600\":{\"id\":5600,\"msg\":\"code used\"},\"5608\":{\"id\":5608,\"msg\":\"friends\"},\"5604\":{\"id\":5604,\"msg\":\"no such serial\"},\"5606\":{\"id\":5606,\"msg\":\"no such code\"},"
				+ "\"5607\":{\"id\":5607,\"msg\":\"invited\"},\"19001\":{\"id\":19001,\"msg\":\"no stronghold\"},\"16081\":{\"id\":16081,\"msg\":\"no capture\"},\"54002\":{\"id\":54002,\"msg\":\"explore\"}}"));
			Datas.ExInitialize();
			SBResource.ExInitialize();
			// Five stages load from the "Prefab/Stage" folder, and each test places the prefab at
			// that folder plus the stage's name, such as "Prefab/Stage/DoorController". The Main
			// scene has the main menu, which is also the starting stage.
			StageManager.Initialize(new Dictionary<SID, string>
			{
				{ SID.BattleReduceResultPanel, "Prefab/Stage" },
				{ SID.ActivityController, "Prefab/Stage" },
				{ SID.WarSubLevelInfoPanel, "Prefab/Stage" },
				{ SID.DoorController, "Prefab/Stage" },
				{ SID.DoorTopBar, "Prefab/Stage" },
			}, new Dictionary<SID, string>
			{
				{ SID.MainMenuController, "Main" },
			}, STAGES, SID.MainMenuController);
			// Made through Make so Dispose destroys it; the Window component is what a load asked
			// for as Window gets, since a placed GameObject loaded as a component type hands out
			// its component of that type.
			GameObject window = Make("MessageYes");
			window.AddComponent<Window>();
			Resources.Place("Message/Prefab/MessageYes", window);
			MessageManager.Initialize(_messages);
			// Turned off after the message manager is set, so no prefab later hung under it ever
			// wakes on its own.
			_prefabs.SetActive(false);

			_gateway.LogIn();
		}

		public void Dispose()
		{
			// The session and the building requests stop first, before the data those answers
			// would write is cleared.
			NetManager.Logout();
			AllBuildStatus.StopAllRequest();
			MailController.RewardData.Value.Clear();
			DoorNewData.CleanData();
			MessageManager.ClearMessage();
			// Placing null rather than leaving the prefab keeps the next test from finding this
			// one's object: Load sees null fail the type check and falls to the placeholder, which
			// is null for any type but a sprite, texture or clip.
			Resources.Place("Message/Prefab/MessageYes", null);
			Resources.Place("Prefab/Stage/BattleReduceResultPanel", null);
			Resources.Place("ResourceItem/Icon/CountableItemIcon", null);
			Resources.Place("Prefab/Stage/ActivityController", null);
			Resources.Place("Prefab/Stage/WarSubLevelInfoPanel", null);
			Resources.Place("War/Prefab/Building/BuildingSource", null);
			Resources.Place("Prefab/Stage/DoorController", null);
			Resources.Place("Prefab/Stage/DoorTopBar", null);
			// A static setting the first war test turns on; reset so later tests get full results.
			SettingPanel.QuickBattle = false;
			PlayerPrefs.DeleteAll();
			Datas.ExClear();
			// The made objects go first, then the hidden prefabs, the message parent and the root,
			// with the gateway disposed last.
			foreach (GameObject made in _made)
			{
				UnityEngine.Object.DestroyImmediate(made);
			}
			UnityEngine.Object.DestroyImmediate(_prefabs);
			UnityEngine.Object.DestroyImmediate(_messages);
			UnityEngine.Object.DestroyImmediate(_root);
			_gateway.Dispose();
		}

		/// <summary>
		/// Gives the answer, with its status and data, for the command sent with this rid; a test
		/// gives it before it runs the code that sends.
		/// </summary>
		private void Reply(int rid, int status, string data)
		{
			_gateway.Reply(rid, status, data);
		}

		/// <summary>
		/// The data of each command sent with the rid, in order.
		/// </summary>
		private List<string> Sent(int rid)
		{
			// A test compares the whole list, so a command sent twice or not at all fails the
			// assertion.
			return _gateway.Sent(rid);
		}

		/// <summary>
		/// The text of the message window on screen, or null.
		/// </summary>
		private string Message()
		{
			// Null when no message is open, so a test can also assert that nothing was shown;
			// element 0 of the window's content is read as the text.
			Window window = _messages.GetComponentInChildren<Window>();
			return window == null ? null : (string)window.Data.Content[0];
		}

		private GameObject Make(string name)
		{
			// Tracked in _made so Dispose destroys it.
			GameObject made = new GameObject(name);
			_made.Add(made);
			return made;
		}

		private T Part<T>(string name) where T : Component
		{
			// Made as its own tracked object; used where a part needs no parent.
			return Make(name).AddComponent<T>();
		}

		/// <summary>
		/// A part on its own object under the parent.
		/// </summary>
		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			// SetParent with false keeps the local position rather than the world one, so a child
			// made at the origin stays at local (0, 0, 0) under its parent.
			GameObject child = new GameObject(name, typeof(RectTransform));
			child.transform.SetParent(parent.transform, false);
			return child.AddComponent<T>();
		}

		/// <summary>
		/// A prefab's object, kept with the prefabs.
		/// </summary>
		private GameObject Prefab(string name)
		{
			// Hung under _prefabs, which is off, so the prefab itself never wakes; only copies
			// made from it do.
			GameObject prefab = new GameObject(name, typeof(RectTransform));
			prefab.transform.SetParent(_prefabs.transform, false);
			return prefab;
		}

		/// <summary>
		/// The loading mask the game shows while it waits, with its ball and its dim layer.
		/// </summary>
		private void LoadMask()
		{
			// Made off and turned on only after both masks are set, so the component wakes with
			// them already in place.
			GameObject mask = Make("NetLoadMask");
			mask.SetActive(false);
			NetLoadMaskObj masks = mask.AddComponent<NetLoadMaskObj>();
			masks.BallMask = Make("Ball");
			masks.AlphaMask = Make("Alpha");
			mask.SetActive(true);
		}

		/// <summary>
		/// The player, at level 10.
		/// </summary>
		private static void GiveUser()
		{
			// Level 10 is the value the door test's chapter levels (1, 50, 60) are set against.
			Datas.UserData.Level = 10;
		}

		/// <summary>
		/// Region 1 with strongholds 1 to 3 (parts 11 to 13, buildings of type 1, held by team 500
		/// of player 2 in every place); the player has reached it.
		/// </summary>
		private void GiveRegion()
		{
			// Region 1's three strongholds map to parts 11, 12 and 13.
			SBSettings.Stage.SetData(Json.Parse("{\"1\":{\"id\":1,\"name\":1,\"limit_lv\":1,\"part_1\":11,\"part_2\":12,\"part_3\":13}}"));
			SBSettings.StringStage.SetData(Json.Parse("{\"1\":{\"id\":1,\"msg\":\"Yellow Turban Camp\"}}"));
			// Each part entry is closed by this string, so the call below builds
			// "{\"11\":{\"id\":11,\"type\":1,...,\"team\":500},\"12\":...}" with a final "}"
			// closing the whole object.
			string part = ",\"type\":1,\"count\":0,\"actions\":5,\"team\":500}";
			SBSettings.StagePart.SetData(Json.Parse("{\"11\":{\"id\":11" + part + ",\"12\":{\"id\":12" + part + ",\"13\":{\"id\":13" + part + "}"));
			string team = "\"id\":500,\"captain\":2,\"team_name\":1,\"percent\":1";
			// Nine places: name_b1 to name_b9 and name_p1 to name_p9, all player 2.
			for (int i = 1; i <= 9; i++)
			{
				team += ",\"name_b" + i + "\":2,\"name_p" + i + "\":2";
			}
			SBSettings.PlayerTeam.SetData(Json.Parse("{\"500\":{" + team + "}}"));
			SBSettings.StringTeam.SetData(Json.Parse("{\"1\":{\"id\":1,\"teamname\":\"Rebels\"}}"));
			SBSettings.Players.SetData(Json.Parse("{\"2\":{\"id\":2,\"name\":2,\"camp\":1,\"contact\":10,\"power\":10,\"agility\":10,\"mental\":10,"
				+ "\"contact_ratio\":1,\"power_ratio\":1,\"agility_ratio\":1,\"mental_ratio\":1}}"));
			SBSettings.StringPlayers.SetData(Json.Parse("{\"2\":{\"id\":2,\"msg\":\"Captain\"}}"));
			SBSettings.Potential.SetData(Json.Parse("{\"1\":{\"id\":1,\"multiplier\":1}}"));
			SBSettings.Const.SetData(Json.Parse("{\"10\":{\"id\":10,\"value\":1}}"));
			Datas.WarData.SetData(Json.Parse("{\"list\":{\"1\":[1,0,0,-1]}}"));
		}

		/// <summary>
		/// Reply 191 answers the stronghold list the war map asks for and 192 answers the fight;
		/// both are given before anything runs.
		/// </summary>
		[Fact]
		public void WarMapSendsATeamToTheChosenStrongholdAndAWinOpensTheNextOne()
		{
			GiveRegion();
			WarController war = Part<WarController>("WarController");
			GameObject prefab = Make("BattleReduceResultPanel");
			prefab.AddComponent<Panel>();
			Resources.Place("Prefab/Stage/BattleReduceResultPanel", prefab);
			// With quick battles on, the fight's result goes to the reduced result panel, read at
			// the end of the test.
			SettingPanel.QuickBattle = true;
			Reply(191, 0, "{\"1\":[1,[1,0,0],{\"c\":1}],\"2\":[0,[0,0,0],{\"c\":0}]}");
			Reply(192, 0, "{\"progress\":[1,[0,1,0],{\"c\":1}],\"pay\":[],\"res\":[]}");

			// The stronghold pictures are on the building prefab, one for each type.
			BuildingObj building = Prefab("BuildingSource").AddComponent<BuildingObj>();
			// Two pictures, so a building of type 1 takes index 1, which is the one the info panel
			// must show.
			building.SourceImg = new[] { new Sprite(), new Sprite() };
			Resources.Place("War/Prefab/Building/BuildingSource", building.gameObject);
			GameObject info = Prefab("WarSubLevelInfoPanel");
			WarSubLevelInfoPanel infoPanel = info.AddComponent<WarSubLevelInfoPanel>();
			infoPanel.commonSubLevelInfo = Child<CommonSubLevelInfo>(info, "Common");
			infoPanel.commonSubLevelInfo.UISubLevelImage = Child<Image>(infoPanel.commonSubLevelInfo.gameObject, "Picture");
			infoPanel.commonSubLevelInfo.CaptainTypeSource = new Sprite[1];
			infoPanel.commonSubLevelInfo.CampSource = new Sprite[5];
			infoPanel.NormalSubLevelInfo = Prefab("NormalSubLevel");
			infoPanel.NormalSubLevelInfo.AddComponent<Souls>();
			infoPanel.FightBtn = Child<SpendResourceButton>(info, "Fight");
			Resources.Place("Prefab/Stage/WarSubLevelInfoPanel", info);
			// Bare stages are enough: the controller only switches between them here.
			war.WarLevelMenu = Part<BaseStage>("WarLevelMenu");
			war.WarMap = Part<BaseStage>("WarMap");
			StageManager.BindStage(SID.WarController, war);

			war.CurrentLevel = 1;
			// Sends command 191 once with {"mg":1}, which is asserted below.
			Run(war.CheckSubLevelData());
			war.CurrentSubLevel = 2;
			Assert.True(war.CheckCanFight());
			// The stronghold chosen: its info panel shows the picture of its building's type.
			Run(war.OnEnterSubLevelInfoPanel());
			Image picture = ((WarSubLevelInfoPanel)StageManager.GetStage(SID.WarSubLevelInfoPanel)).commonSubLevelInfo.UISubLevelImage;
			Assert.True(picture.gameObject.activeSelf);
			Assert.Same(building.SourceImg[1], picture.sprite);
			// Stronghold 3 is still shut before the fight; the same call is asserted open after
			// the win.
			Assert.False(Datas.WarData.GetSubLevelData(1, 3).IsOpen);
			Run(war.OnEnterSubLevel());
			// Waits on both the stored result and the panel, since the panel opens after the
			// result is kept.
			Settle(() => Datas.WarData.ResultData != null && StageManager.HasStage(SID.BattleReduceResultPanel));

			Assert.Equal(new[] { "{\"mg\":1}" }, Sent(191));
			Assert.Equal(new[] { "{\"mg\":1,\"part\":2}" }, Sent(192));
			WarResultStruct result = Datas.WarData.ResultData;
			Assert.True(result.IsWin);
			Assert.Equal(2, result.SubLevelIndex);
			WarLevelStruct region = Datas.WarData.GetLevelData(1);
			Assert.Equal(0, region.PreSoul);
			Assert.Equal(1, region.SoulNum);
			Assert.True(Datas.WarData.GetSubLevelData(1, 2).IsClear);
			Assert.True(Datas.WarData.GetSubLevelData(1, 3).IsOpen);
			// Quick results: the battle's result goes to the reduced result panel.
			Panel panel = (Panel)StageManager.GetStage(SID.BattleReduceResultPanel);
			// The panel was shown with the fight's answer: progress[0] is 1, as given to rid 192.
			Assert.Equal(1, ((Json)panel.Shown[0])["progress"][0].IntValue);
		}

		[Fact]
		public void AWinAtTheLastStrongholdLeftClearsTheRegion()
		{
			// A region's fifteen strongholds, fourteen of them won already.
			string parts = string.Empty, won = string.Empty;
			// For i from 1 to 15 each part is 10 + i (part_1 is 11, part_15 is 25). The won
			// entries cover 1 to 14; the first has no leading comma and 15 adds nothing, so the
			// list has fourteen entries.
			for (int i = 1; i <= 15; i++)
			{
				parts += ",\"part_" + i + "\":" + (10 + i);
				won += i == 15 ? string.Empty : (i == 1 ? "" : ",") + "\"" + i + "\":[1,[1,1,1],{\"c\":1}]";
			}
			SBSettings.Stage.SetData(Json.Parse("{\"1\":{\"id\":1,\"name\":1,\"limit_lv\":1" + parts + "}}"));
			Datas.WarData.SetData(Json.Parse("{\"list\":{\"1\":[14,42,0,-1]}}"));
			Datas.WarData.SetSubLevelInfo(1, Json.Parse("{" + won + "}"));

			// The result is set directly for stronghold 15, with no command sent, so only the
			// state change is tested.
			Datas.WarData.SetResultData(1, 15, Json.Parse("{\"progress\":[1,[1,1,1],{\"c\":1}],\"pay\":[],\"res\":[]}"));

			Assert.Equal(WarMapState.CLEAR, Datas.WarData.GetLevelData(1).State);
		}

		[Fact]
		public void WarMapRefusesAStrongholdItDoesNotHoldAndTellsWhyARegionOrFightIsRefused()
		{
			GiveRegion();
			WarController war = Part<WarController>("WarController");

			// Status 12 is a refusal; the message read next is the game's own text, not one of the
			// string table's.
			Reply(191, 12, "{}");
			Run(war.GetLevelDetailInfo(1));
			Assert.Equal("欲查詢州郡尚未攻略", Message());
			Assert.False(Datas.WarData.GetLevelData(1).IsContainSubLevelData());
			// Cleared so the next Message() call does not see this window.
			MessageManager.ClearMessage();

			war.CurrentLevel = 1;
			war.CurrentSubLevel = 2;
			// The refused list left no stronghold data, so the fight check fails.
			Assert.False(war.CheckCanFight());

			Reply(192, 12, "{}");
			Run(war.Fight(1, 2));
			// A refused fight keeps no result.
			Assert.Null(Datas.WarData.ResultData);

			// A region the loaded war data does not hold is not entered, and the mask goes away.
			LoadMask();
			war.CurrentLevel = 2;
			Run(war.OnEnterLevel());
			// Region 2 is not in the loaded war data, so the controller sets the level to -1.
			Assert.Equal(-1, war.CurrentLevel);
			Assert.False(NetLoadMaskObj.Instance.BallMask.activeSelf);
		}

		[Fact]
		public void DoorChaptersComeFromTheServerAndTheListEndsAtTheFirstChapterAboveThePlayersLevel()
		{
			// Chapters 1 and 2 need level 1, chapter 3 level 50, chapter 4 level 60. With the
			// player at 10, the list runs to chapter 3, the first above his level, and leaves
			// chapter 4 out: three rows.
			SBSettings.BattleChapter.SetData(Json.Parse("{\"1\":{\"id\":1,\"level\":1},\"2\":{\"id\":2,\"level\":1},\"3\":{\"id\":3,\"level\":50},"
				+ "\"4\":{\"id\":4,\"level\":60}}"));
			GiveUser();
			Reply(62, 0, "{\"p\":[2,3],\"c\":[true,false,false,false]}");
			GameObject page = Make("DoorChooseChapter");
			// Made off so the page wakes only when SetActive(true) below turns it on, after its
			// list is set.
			page.SetActive(false);
			DoorChooseChapter chapters = page.AddComponent<DoorChooseChapter>();
			GameObject list = Make("Chapters");
			list.AddComponent<RectTransform>();
			chapters.LayoutGroup = list.AddComponent<InfiniteLayoutGroup>();

			chapters.SetActive(true);
			Settle(() => DoorNewData.HasInit);

			// Exactly one request for the chapters.
			Assert.Single(Sent(62));
			DoorNewData.ChapterStruct[] all = DoorNewData.Chapters;
			Assert.Equal(new[] { true, true, false, false }, Array.ConvertAll(all, c => c.IsOpen));
			Assert.Equal(new[] { 5, 3, 0, 0 }, Array.ConvertAll(all, c => Array.FindAll(c.Sections, s => s.IsOpen).Length));
			// Chapters 1 and 2, then chapter 3, whose level the player has not reached.
			Assert.Equal(3, chapters.LayoutGroup.ChildCount);
			chapters.JustShowUndoneChapters(true);
			// Showing only the undone chapters leaves two rows.
			Assert.Equal(2, chapters.LayoutGroup.ChildCount);
		}

		/// <summary>
		/// The door screens' prefab: the top bar's point; the chapter list and the section page, whose
		/// box and menu come from templates kept off; the door page's pictures, bar and dialogue.
		/// </summary>
		private void DoorPrefab()
		{
			GameObject prefab = Prefab("DoorController");
			DoorController door = prefab.AddComponent<DoorController>();
			door.DoorTopBarPoint = Child<RectTransform>(prefab, "TopBar").gameObject;
			GameObject templates = Child<RectTransform>(prefab, "Templates").gameObject;
			// Off, so the box and menu templates never wake themselves; the list and section page
			// make their copies from them.
			templates.SetActive(false);
			door.ChooseChpaterPage = Child<DoorChooseChapter>(prefab, "Chapters");
			InfiniteLayoutGroup list = door.ChooseChpaterPage.LayoutGroup = Child<InfiniteLayoutGroup>(door.ChooseChpaterPage.gameObject, "List");
			DoorChapterBox box = Child<DoorChapterBox>(templates, "DoorChapterBox");
			box.DoorController = door;
			box.ChapterNumText = Child<Text>(box.gameObject, "Number");
			box.TitleText = Child<Text>(box.gameObject, "Title");
			box.UnopenText = Child<Text>(box.gameObject, "Level");
			box.DoorImage = Child<RawImage>(box.gameObject, "Image");
			box.PartIcons = new GameObject[0];
			box.CompleteIcon = Child<RectTransform>(box.gameObject, "Complete").gameObject;
			box.NewIcon = Child<RectTransform>(box.gameObject, "New").gameObject;
			box.UnopenMask = Child<RectTransform>(box.gameObject, "Mask").gameObject;
			box.UnopenIcon = Child<RectTransform>(box.gameObject, "Lock").gameObject;
			// The button's click is wired by hand to the box, as a saved prefab would have it, so
			// clicking a copy opens its chapter.
			box.GetComponent<Button>().onClick.AddListener(box.OnClick);
			// Each row of the list is a copy of this box, and each index change is handed to the
			// chapter page to fill.
			list.ChildPerfab = box.gameObject;
			list.OnChildIndexChanged.AddListener(door.ChooseChpaterPage.SetChapterBox);
			DoorChooseSection sections = door.ChooseSectionPage = Child<DoorChooseSection>(prefab, "Sections");
			sections.ChapterNum = Child<Text>(sections.gameObject, "Number");
			sections.ChapterName = Child<Text>(sections.gameObject, "Name");
			sections.ChapterImage = Child<RawImage>(sections.gameObject, "Image");
			sections.AllCollectionFlag = Child<RectTransform>(sections.gameObject, "All").gameObject;
			sections.SectionMenuPoints = new[] { Child<RectTransform>(sections.gameObject, "Point").gameObject };
			sections.DotIcons = new[] { Child<RectTransform>(sections.gameObject, "Dot").gameObject };
			DoorChooseSectionMenu menu = Child<DoorChooseSectionMenu>(templates, "DoorChooseSectionMenu");
			menu.TxTitle = Child<Text>(menu.gameObject, "Title");
			menu.TxCollect = Child<Text>(menu.gameObject, "Collect");
			menu.TxCollectFinished = Child<Text>(menu.gameObject, "Collected");
			menu.NewIcon = Child<RectTransform>(menu.gameObject, "New").gameObject;
			menu.CompleteIcon = Child<RectTransform>(menu.gameObject, "Complete").gameObject;
			menu.GetComponent<Button>().onClick.AddListener(menu.OnClick);
			sections.SectionMenuSource = menu.gameObject;
			DoorChooseDoor page = door.ChooseDoorPage = Child<DoorChooseDoor>(prefab, "Door");
			page.Background = Child<RawImage>(page.gameObject, "Background");
			page.BackgroundAni = Child<RawImage>(page.gameObject, "Moving").gameObject.AddComponent<DoorChooseDoorBgAni>();
			page.AutoButton = Child<Button>(page.gameObject, "Auto");
			page.FullMask = Child<RectTransform>(page.gameObject, "Mask").gameObject;
			page.CompleteIcon = Child<RectTransform>(page.gameObject, "Complete").gameObject;
			page.ActionBar = Child<DoorActionBar>(page.gameObject, "Bar");
			page.ActionBar.TxStep = Child<Text>(page.ActionBar.gameObject, "Step");
			page.ActionBar.ImageStep = Child<Image>(page.ActionBar.gameObject, "Fill");
			page.ActionBar.Boy = Child<RectTransform>(page.ActionBar.gameObject, "Boy");
			DoorDialogueCenter talk = page.Dialogue = Child<DoorDialogueCenter>(page.gameObject, "Dialogue");
			talk.DialogueLeft = Child<DoorDialogue>(talk.gameObject, "Left");
			talk.DialogueRight = Child<DoorDialogue>(talk.gameObject, "Right");
			talk.DialogueCenter = Child<DoorDialogue>(talk.gameObject, "Center");
			talk.DialogueCenter.DialogText = Child<Text>(talk.DialogueCenter.gameObject, "Text");
			talk.ButtonAction = Child<SpendResourceButton>(talk.gameObject, "Action");
			talk.ButtonDialogue = Child<Button>(talk.gameObject, "Next");
			talk.ButtonFullDialogue = Child<Button>(talk.gameObject, "Full");
			Resources.Place("Prefab/Stage/DoorController", prefab);
			// The top bar is a bare stage; only its opening matters.
			Resources.Place("Prefab/Stage/DoorTopBar", Prefab("DoorTopBar").AddComponent<Panel>().gameObject);
		}

		[Fact]
		public void DoorPageOpenedFromTheMainMenuShowsTheChosenSectionsFirstDialogueLine()
		{
			// The player, past every guide step, with the refill intervals his data reads; a line of
			// dialogue may name him, his adviser (1) and his captain (card 1).
			SBSettings.Const.SetData(Json.Parse("{\"19\":{\"id\":19,\"value\":600},\"20\":{\"id\":20,\"value\":300},\"132\":{\"id\":132,\"value\":900},"
				+ "\"6050\":{\"id\":6050,\"value\":5},\"6051\":{\"id\":6051,\"value\":1200}}"));
			Datas.UserData.SetData(Json.Parse("{\"id\":\"me\",\"nickname\":\"Tigers\",\"sex\":1,\"assistant\":1,\"captain\":1,\"logo\":1,\"level\":10,"
				+ "\"login_day\":1,\"corps_id\":0,\"newbie_state\":[" + string.Join(",", new string('1', 200).ToCharArray()) + "]}"));
			SBSettings.String.SetData(Json.Parse("{\"1\":{\"id\":1,\"msg\":\"Gate\"},\"2\":{\"id\":2,\"msg\":\"Road\"},\"3\":{\"id\":3,\"msg\":\"Adviser\"}}"));
			SBSettings.Adviser.SetData(Json.Parse("{\"1\":{\"id\":1,\"name\":3}}"));
			SBSettings.Players.SetData(Json.Parse("{\"1\":{\"id\":1,\"name\":1}}"));
			SBSettings.StringPlayers.SetData(Json.Parse("{\"1\":{\"id\":1,\"msg\":\"Captain\"}}"));
			// Chapter 1's first section (part 11) talks at step 4: conversation 21, two lines told.
			SBSettings.BattleChapter.SetData(Json.Parse("{\"1\":{\"id\":1,\"level\":1,\"name\":1,\"pic\":\"1\",\"bg\":\"1\",\"part_1\":11}}"));
			SBSettings.BattlePart.SetData(Json.Parse("{\"11\":{\"id\":11,\"name\":2,\"energy\":3,\"plot_4\":21}}"));
			SBSettings.Converstaion.SetData(Json.Parse("{\"21\":{\"id\":21,\"name_1\":-3,\"place_1\":2,\"story_1\":31,\"name_2\":-3,\"place_2\":2,\"story_2\":32}}"));
			SBSettings.StringStory.SetData(Json.Parse("{\"31\":{\"id\":31,\"story\":\"The gate is shut.\"},\"32\":{\"id\":32,\"story\":\"Break it down.\"}}"));
			// Pictures are looked for in a fresh store and asked of the web.
			Engine.Datas.DatasManager.Initialize();
			Reply(62, 0, "{\"p\":[1,1],\"c\":[false]}");
			Reply(63, 0, "[{},[4,false,[true,false,false,false]],[0,false,[false,false,false,false]],[0,false,[false,false,false,false]],"
				+ "[0,false,[false,false,false,false]],[0,false,[false,false,false,false]]]");
			LoadMask();
			DoorPrefab();
			// The Main scene's menu under the canvas, with the door's point beside it and its war
			// map left a bare stage.
			MainMenuController.LastSceneQueue.Clear();
			GameObject main = Child<RectTransform>(_root, "MainMenuController").gameObject;
			Child<RectTransform>(Child<RectTransform>(main, "ScrollBackground").gameObject, "content");
			MainMenuController menu = main.AddComponent<MainMenuController>();
			menu.GuidePopList = new GameObject[0];
			menu._doorControllerPoint = Child<RectTransform>(_root, "DoorControllerPoint").gameObject;
			StageManager.BindStage(SID.WarController, Child<BaseStage>(_root, "WarController"));
			// "Main" is the scene the constructor maps the main menu to; the menu stage is bound
			// after the scene loads.
			Application.LoadLevel("Main");
			StageManager.BindStage(SID.MainMenuController);

			Run(DoorController.Show());
			DoorController door = (DoorController)StageManager.GetStage(SID.DoorController);
			// The ?. keeps the condition from throwing while no box has been made yet.
			Settle(() => door.ChooseChpaterPage.LayoutGroup.GetComponentInChildren<DoorChapterBox>()?.ChapterData != null);
			// The same click a player makes on the first chapter; the section page opens from it.
			door.ChooseChpaterPage.LayoutGroup.GetComponentInChildren<DoorChapterBox>().GetComponent<Button>().onClick.Invoke();
			Settle(() => door.ChooseSectionPage.gameObject.activeSelf);
			door.ChooseSectionPage.GetComponentInChildren<DoorChooseSectionMenu>().GetComponent<Button>().onClick.Invoke();

			// One request for the chosen section, sent with {"dg":1}.
			Assert.Equal(new[] { "{\"dg\":1}" }, Sent(63));
			Assert.Equal("4 / 15", door.ChooseDoorPage.ActionBar.TxStep.text);
			// The first line is told in the box with no portrait, on screen.
			DoorDialogue told = door.ChooseDoorPage.Dialogue.DialogueCenter;
			Assert.True(told.gameObject.activeInHierarchy);
			Assert.Equal("The gate is shut.", told.DialogText.text);
		}

		[Fact]
		public void StationStartsAnExplorationAndAMatchedPairPaysItsReward()
		{
			StationController station = Part<StationController>("StationController");
			StationAdventureBoard board = Part<StationAdventureBoard>("Board");
			station._stationAdventureBoard = board;
			board._txtPair = Part<Text>("Pair");
			board.StationExploringMsg = Make("Exploring");
			board.CardBoardContainer = Make("Cards");
			board._txtStartExploring = Part<Text>("Start");
			board._stationEndMsg = Make("End");
			StationCardObj card = Part<StationCardObj>("Card");
			card.FocusImg = Part<Image>("Focus");
			card.ChosenImg = Make("Chosen");
			card.SuccessEffect = Part<Animator>("Effect");
			card.CardAnimator = card.gameObject.AddComponent<Animator>();
			card.CardContainer = Make("Container");
			// Left null, so the card has no controller of its own to call.
			card._stationController = null;
			board.CardObject = card;
			GiveUser();
			// The answer's step is what the test expects to read back as EXPLORE_START, and its
			// pair [3,3] shows as "3/3".
			Reply(481, 0, "{\"step\":2,\"pair\":[3,3],\"pay\":[]}");

			Run(station.AskStarting());
			Run(board.Show());

			Assert.Equal(new[] { "{\"act\":1}" }, Sent(481));
			Assert.Equal(StationData.EXPLORE_STEP.EXPLORE_START, Datas.StationData.CurrentStep);
			Assert.Equal("3/3", board._txtPair.text);

			// Taken before any card is shown, so the reward can be checked as a difference.
			int money = Datas.UserData.Money;
			Reply(482, 0, "{\"pair\":[3,3],\"card\":[2,0,100]}");
			Run(board.AskingShowCard(4));
			Settle(() => Datas.StationData.ProgressList.Count == 1);
			// The second card's answer carries the reward [[2,100]], which the test expects to add
			// 100 to the money.
			Reply(482, 0, "{\"pair\":[2,3],\"card\":[2,0,100],\"reward\":[[2,100]]}");
			Run(board.AskingShowCard(9));
			// The progress list holds the first card until its pair is shown, then empties.
			Settle(() => Datas.StationData.ProgressList.Count == 0);

			Assert.Equal(new[] { "{\"card\":4}", "{\"card\":9}" }, Sent(482));
			Assert.True(Datas.StationData.IsSuccess);
			Assert.Equal(2, Datas.StationData.Pair);
			Assert.Equal(money + 100, Datas.UserData.Money);
			// Both cards are kept as done, in the order they were shown.
			Assert.Equal(new[] { 4, 9 }, Datas.StationData.DoneCardsList.ConvertAll(c => c.Index));
		}

		[Fact]
		public void ActivitiesOpenAtLoginWithTheServersAdsOnceADay()
		{
			LoadMask();
			// The activity stage's prefab: the count of ads and their list, which keeps only its
			// count (its object is off, so no rows are laid out).
			GameObject prefab = Prefab("ActivityController");
			ActivityController board = prefab.AddComponent<ActivityController>();
			board.TxCount = Child<Text>(prefab, "Count");
			board.AdContent = Child<InfiniteLayoutGroup>(prefab, "Ads");
			board.AdContent.gameObject.SetActive(false);
			Resources.Place("Prefab/Stage/ActivityController", prefab);
			Reply(90, 0, "{\"ads\":[{\"id\":8,\"title\":\"Sale\",\"action\":2,\"param\":\"31\",\"alive\":60}],\"alive\":120}");

			// The login starts it and waits for the player to close the board.
			bool closed = false;
			// The flag turns true only once the show coroutine ends, which needs the board closed;
			// it is asserted false before OnClose.
			CoroutineEx.StartCoroutine(Then(ActivityController.Show(true), () => closed = true));
			// Waits for the stage and its count text, since the count is written after the ads
			// arrive.
			Settle(() => StageManager.HasStage(SID.ActivityController) && ((ActivityController)StageManager.GetStage(SID.ActivityController)).TxCount.text == "1");
			ActivityController shown = (ActivityController)StageManager.GetStage(SID.ActivityController);

			Assert.Equal(new[] { "{}" }, Sent(90));
			Assert.Equal(new[] { 8 }, Datas.ActivityData.GetOwnAdIds());
			Assert.Equal(1, shown.AdContent.ChildCount);
			Assert.False(closed);

			shown.OnClose();
			Settle(() => closed && !StageManager.HasStage(SID.ActivityController));
			// The same day, a second login opens nothing and asks nothing.
			Run(ActivityController.Show(true));
			Assert.Single(Sent(90));
			Assert.False(StageManager.HasStage(SID.ActivityController));
		}

		[Fact]
		public void ActivitiesAtLoginWithNoAdsOpenNothingAndAskAgainNextLogin()
		{
			// No ads and an alive of 0: nothing is opened, and the next login asks again, so two
			// shows send two commands.
			Reply(90, 0, "{\"ads\":[],\"alive\":0}");

			Run(ActivityController.Show(true));
			Run(ActivityController.Show(true));

			Assert.Equal(2, Sent(90).Count);
			Assert.False(StageManager.HasStage(SID.ActivityController));
		}

		[Fact]
		public void CityBuildingsTakeEachStatusTheServerSendsAndTellTheirListeners()
		{
			List<string> told = new List<string>();
			Action<object[]> onMail = x => told.Add("mail " + x[0]);
			// BuildsInfos is shared by every test, so the try and finally below remove this
			// listener even when the wait fails.
			AllBuildStatus.BuildsInfos.AddCallback(UpdateBuildStatusType.MAIL, onMail);
			Reply(691, 0, "{\"3\":[1,0],\"8\":[true,0],\"13\":[true,0]}");

			try
			{
				Run(AllBuildStatus.RequestListsBuildsInfos(new[] { UpdateBuildStatusType.MAIL, UpdateBuildStatusType.UPDATE_INVITE_REWARD, UpdateBuildStatusType.ATARI }));
				Settle(() => told.Count == 1);
			}
			finally
			{
				AllBuildStatus.BuildsInfos.RemoveCallback(UpdateBuildStatusType.MAIL, onMail);
			}

			// The three types go as one command, [3,8,13], in the order asked; the reply is keyed
			// the same way.
			Assert.Equal(new[] { "[3,8,13]" }, Sent(691));
			Assert.Equal(1, AllBuildStatus.MailInfo.Value[0].IntValue);
			Assert.True(AllBuildStatus.SettingsInviteReward.Value);
			Assert.True(AllBuildStatus.AtariCanFight.Value);
			// Only the mail listener was added, so it is told once, with the mail count.
			Assert.Equal(new[] { "mail 1" }, told);
		}

		[Fact]
		public void MailListsItsRewardsAndTakingOneAddsItAndDropsItFromTheList()
		{
			// The first mail carries two items, one more than its row has places for.
			Reply(94, 0, "[0,[{\"id\":7,\"time\":\"2026-01-02 10:00:00\",\"reward\":{\"name\":\"Gift\",\"sub_name\":\"For you\","
				+ "\"type_1\":2,\"quantity_1\":100,\"items_1\":0,\"type_2\":2,\"quantity_2\":5,\"items_2\":0,\"type_3\":0,\"type_4\":0,\"type_5\":0}},"
				+ "{\"id\":9,\"time\":\"2026-01-03 10:00:00\",\"reward\":{\"name\":\"Bonus\",\"sub_name\":\"\","
				+ "\"type_1\":0,\"type_2\":0,\"type_3\":0,\"type_4\":0,\"type_5\":0}}]]");
			// The mail row's prefab: its texts and its Take button, which takes the row's reward.
			GameObject rowPrefab = Prefab("MailRewardRow");
			MailRewardRow prefab = rowPrefab.AddComponent<MailRewardRow>();
			prefab.TxName = Child<Text>(rowPrefab, "Name");
			prefab.TxSubName = Child<Text>(rowPrefab, "SubName");
			prefab.TxDate = Child<Text>(rowPrefab, "Date");
			prefab.BtnTake = Child<GrayButtonWithChildren>(rowPrefab, "Take");
			prefab.BtnTake.GetComponent<Button>().onClick.AddListener(prefab.GetReward);
			prefab.ItemContainers = new[] { Child<Image>(rowPrefab, "Item").gameObject };
			GameObject icon = Prefab("CountableItemIcon");
			icon.AddComponent<CountableItemIcon>();
			Resources.Place("ResourceItem/Icon/CountableItemIcon", icon);
			// The reward page, its list of rows from that prefab starting empty.
			GameObject page = Make("MailPageReward");
			// Made off so the page wakes only once its list, row prefab and texts are set.
			page.SetActive(false);
			MailPageReward mail = page.AddComponent<MailPageReward>();
			mail.Content = Child<InfiniteLayoutGroup>(page, "Content");
			// Starts empty; the rows come from the answer to rid 94.
			mail.Content.ChildCount = 0;
			mail.Content.ChildPerfab = rowPrefab;
			// Each row the list lays out is filled from the reward at its index.
			mail.Content.OnChildIndexChanged.AddListener(mail.SetRowData);
			mail.TxCount = Child<Text>(page, "Count");
			mail.NoRewardFlag = Make("NoReward");

			page.SetActive(true);
			// Waits for both rows and the second one's name, since the rows are filled after the
			// list grows.
			Settle(() => Rows(mail).Length == 2 && Rows(mail)[1].TxName.text == "Bonus");

			List<MailController.RewardRow> rows = MailController.RewardData.Value;
			Assert.Equal(new[] { 7, 9 }, rows.ConvertAll(r => r.Id));
			Assert.Equal("Gift", rows[0].Name);
			Assert.Equal(2, AllBuildStatus.MailInfo.Value[0].IntValue);
			Assert.Equal("2", mail.TxCount.text);
			MailRewardRow gift = Rows(mail)[0];
			Assert.Equal(new[] { "Gift", "For you" }, new[] { gift.TxName.text, gift.TxSubName.text });
			Assert.True(gift.BtnTake.EnableButton);
			// Two items but one place in the row: only one icon is made.
			Assert.Equal(1, gift.ItemContainers[0].transform.childCount);
			int money = Datas.UserData.Money;
			Reply(95, 0, "{\"normal\":[[2,100]]}");

			gift.BtnTake.GetComponent<Button>().onClick.Invoke();
			// The row object is reused: after the take, the first row shows the mail left,
			// "Bonus".
			Settle(() => mail.TxCount.text == "1" && gift.TxName.text == "Bonus");

			Assert.Equal(new[] { "{\"id\":7}" }, Sent(95));
			Assert.Equal(money + 100, Datas.UserData.Money);
			Assert.Equal(new[] { 9 }, MailController.RewardData.Value.ConvertAll(r => r.Id));
			Assert.Equal(1, AllBuildStatus.MailInfo.Value[0].IntValue);
			// The list shows the one left, in the first row.
			Assert.Equal(1, mail.Content.ChildCount);
			// The reused row's button is enabled again for the next mail.
			Assert.True(gift.BtnTake.EnableButton);
		}

		/// <summary>
		/// The rows the list has made so far, in hierarchy order.
		/// </summary>
		private static MailRewardRow[] Rows(MailPageReward mail)
		{
			return mail.Content.GetComponentsInChildren<MailRewardRow>();
		}

		private SettingInvite MakeInvite()
		{
			GameObject panel = Make("SettingInvite");
			// Made off so the panel's start waits until the test turns it on, after its parts are
			// set.
			panel.SetActive(false);
			SettingInvite invite = panel.AddComponent<SettingInvite>();
			invite.Content = Make("Content");
			invite.UIMyInviteNum = Part<Text>("Code");
			invite.UIMyInvitePeople = Part<Text>("People");
			invite.UIMyInvitePeopleNum = Part<Text>("PeopleNum");
			invite.UIFinishTip = Part<Text>("Finished");
			invite.UIFriendInvite = Make("FriendInvite");
			invite.UIFriendInviteTip = Make("FriendInviteTip");
			invite.UIFriendInviteNum = Part<InputField>("FriendCode");
			invite.UIReceive = Make("Receive");
			invite.UISendNum = Part<Button>("Send");
			return invite;
		}

		[Fact]
		public void SettingsSendsAFriendsInviteCodeAndThenShowsTheCodeAsUsed()
		{
			SettingInvite invite = MakeInvite();
			Reply(721, 0, "{\"code\":\"AB12\",\"people\":3,\"input\":true}");
			invite.gameObject.SetActive(true);
			Settle(() => invite.Content.activeSelf);
			Assert.Equal("AB12", invite.UIMyInviteNum.text);
			Assert.True(invite.UISendNum.gameObject.activeSelf);

			// The answer for the code's refetch after sending: input false makes the send button
			// go away.
			Reply(721, 0, "{\"code\":\"AB12\",\"people\":3,\"input\":false}");
			Reply(723, 0, "{}");
			Run(invite.SendInvite("CD34"));
			// Three waits in turn: the refetch, the content shown again and one building-status
			// request.
			Settle(() => Sent(721).Count == 2);
			Settle(() => invite.Content.activeSelf);
			Settle(() => Sent(691).Count == 1);

			Assert.Equal(new[] { "{\"invite\":\"CD34\"}" }, Sent(723));
			Assert.Equal("invited", Message());
			Assert.False(invite.UISendNum.gameObject.activeSelf);
			Assert.True(invite.UIFinishTip.gameObject.activeSelf);
			// The building-status request after the invite carries only "3".
			Assert.Equal(new[] { "3" }, Sent(691));
		}

		[Fact]
		public void SettingsShowsWhyAnInviteCodeOrASerialIsRefusedAndKeepsARefusedSerial()
		{
			SettingInvite invite = MakeInvite();
			// Status 11 is a refusal; the text shown comes from the string table set in the
			// constructor.
			Reply(723, 11, "{}");
			Run(invite.SendInvite("ZZ99"));
			Assert.Equal("no such code", Message());
			// A refused code does not ask for the code again.
			Assert.Empty(Sent(721));
			MessageManager.ClearMessage();

			GameObject panel = Make("SettingReceive");
			SettingReceive receive = panel.AddComponent<SettingReceive>();
			receive.UIInput = Part<InputField>("Serial");
			receive.UIInput.text = "GIFT";
			Reply(725, 11, "{}");
			Run(receive.SendSerial("GIFT"));

			Assert.Equal(new[] { "{\"serial\":\"GIFT\"}" }, Sent(725));
			Assert.Equal("no such serial", Message());
			// A refused serial stays in the input field.
			Assert.Equal("GIFT", receive.UIInput.text);
		}
	}
}
