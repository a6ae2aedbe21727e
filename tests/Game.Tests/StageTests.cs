/*
 * Checks StageManager against maps given straight to Initialize: two prefab bundles, three scenes,
 * and MainMenuController as the default scene. SceneStage writes each call the manager makes into
 * Calls, so a test can compare the exact sequence of awake, show, restore and end. TitledStage
 * records its started copies and writes its first parameter into its title. AddSceneStage puts a
 * stage under the shared root, named by its SID; this is how a test makes a loaded scene's stage
 * findable. Because StageManager is static, the constructor reinitializes it for every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Routines;

namespace Game.Tests
{
	public class StageTests : IDisposable
	{
		private const string ROOT = "StageTestsCanvas";

		/// <summary>
		/// A scene's stage, as the screens' controllers are: it writes down what the manager
		/// asks of it.
		/// </summary>
		private class SceneStage : BaseStage
		{
			/// <summary>
			/// Entries in call order; show entries carry the source SID and, when given, the first
			/// parameter.
			/// </summary>
			public readonly List<string> Calls = new List<string>();

			public override void AwakeStage()
			{
				Calls.Add("awake");
			}

			public override IEnumerator ShowStage(SID fromSid, object[] param)
			{
				// A null param adds nothing, so a show without parameters logs just "show from X".
				Calls.Add("show from " + fromSid + (param == null ? "" : " " + param[0]));
				yield break;
			}

			public override IEnumerator RestoreStage(SID fromSid, object[] param)
			{
				Calls.Add("restore from " + fromSid);
				yield break;
			}

			public override void EndStage()
			{
				Calls.Add("end");
			}
		}

		/// <summary>
		/// A stage opened from a prefab: it shows what it is given in its own title.
		/// </summary>
		private class TitledStage : BaseStage
		{
			/// <summary>
			/// Static, so it collects every instance across tests and is never cleared; tests check
			/// membership, not count.
			/// </summary>
			public static readonly List<TitledStage> Started = new List<TitledStage>();

			public Text Title;

			/// <summary>
			/// Unity calls this once the copy is active, so the test steps a frame before looking.
			/// </summary>
			private void Start()
			{
				Started.Add(this);
			}

			public override IEnumerator ShowStage(SID fromSid, object[] param)
			{
				// Needs a string at index 0; a null param throws here.
				Title.text = (string)param[0];
				yield break;
			}
		}

		private readonly GameObject _root = new GameObject(ROOT);
		/// <summary>
		/// SID to bundle name. A stage's complete path is the bundle plus its SID name, e.g.
		/// BigCardPanel gives Prefab/Stage/BigCardPanel.
		/// </summary>
		private readonly Dictionary<SID, string> _files = new Dictionary<SID, string>
		{
			{ SID.BigCardPanel, "Prefab/Stage" },
			{ SID.MailController, "Mail/Prefab/Stage" },
		};
		/// <summary>
		/// SID to the scene loaded for it; SIDs absent here, such as WarMap, are not scenes.
		/// </summary>
		private readonly Dictionary<SID, string> _scenes = new Dictionary<SID, string>
		{
			{ SID.LoginController, "Login" },
			{ SID.MainMenuController, "MainMenu" },
			{ SID.BattleGameController, "Battle" },
		};

		public StageTests()
		{
			// The last argument is the scene RestoreLastScene falls back to when there is no
			// history.
			StageManager.Initialize(_files, _scenes, ROOT, SID.MainMenuController);
		}

		public void Dispose()
		{
			UnityEngine.Object.DestroyImmediate(_root);
		}

		/// <summary>
		/// What the scenes hold: the root with each scene's stage under it, named by its SID.
		/// </summary>
		private SceneStage AddSceneStage(SID sid)
		{
			GameObject stage = new GameObject(sid.ToString());
			// false keeps the stage's local transform as created.
			stage.transform.SetParent(_root.transform, false);
			return stage.AddComponent<SceneStage>();
		}

		[Fact]
		public void ChangeSceneRecordsTheSceneLeftAndRestoreLastSceneGoesBackToIt()
		{
			SceneStage login = AddSceneStage(SID.LoginController);
			SceneStage battle = AddSceneStage(SID.BattleGameController);
			// The unrecorded change gives an empty history, and clearing Calls drops login's own
			// awake and show.
			Run(StageManager.ChangeSceneNoRecord(SID.LoginController));
			login.Calls.Clear();

			Run(StageManager.ChangeScene(SID.BattleGameController, new object[] { "p" }));

			Assert.Equal("Battle", Application.loadedLevelName);
			Assert.Equal(SID.BattleGameController, StageManager.GetNowSceneSID);
			Assert.Equal(SID.LoginController, StageManager.GetLastRecordSceneSID);
			// The new scene's stage is registered, and the old one is ended and unregistered.
			Assert.Same(battle, StageManager.GetStage(SID.BattleGameController));
			Assert.False(StageManager.HasStage(SID.LoginController));
			Assert.Equal(new[] { "end" }, login.Calls);
			// Awake comes before show, and show gets the source SID and the first parameter.
			Assert.Equal(new[] { "awake", "show from LoginController p" }, battle.Calls);

			// The login object lives on under the root, so it is awakened again and gets
			// RestoreStage, not ShowStage.
			Run(StageManager.RestoreLastScene());

			Assert.Equal("Login", Application.loadedLevelName);
			// Restoring consumes the record.
			Assert.Equal(SID.NONE, StageManager.GetLastRecordSceneSID);
			Assert.Equal(new[] { "end", "awake", "restore from BattleGameController" }, login.Calls);
			Assert.Same(login, StageManager.GetStage(SID.LoginController));
		}

		[Fact]
		public void AStageOpenedFromItsPrefabIsACopyThatShowsItsOwnPartsAndStarts()
		{
			GameObject prefab = new GameObject("BigCardPanel");
			TitledStage panel = prefab.AddComponent<TitledStage>();
			GameObject title = new GameObject("Title");
			title.transform.SetParent(prefab.transform, false);
			panel.Title = title.AddComponent<Text>();
			// Registers the prefab at the path GetCompletePath gives for BigCardPanel.
			Resources.Place("Prefab/Stage/BigCardPanel", prefab);
			FrameLoop.Step();

			// Instantiates the prefab and passes "Card" as the first parameter.
			Run(StageManager.AddStage(SID.BigCardPanel, "Card"));
			FrameLoop.Step();

			TitledStage shown = (TitledStage)StageManager.GetStage(SID.BigCardPanel);
			// The registered stage is a copy parented to the root. Only the copy's title is set;
			// the prefab's title stays null.
			Assert.NotSame(panel, shown);
			Assert.Same(_root.transform, shown.transform.parent);
			Assert.Equal("Card", shown.transform.Find("Title").GetComponent<Text>().text);
			Assert.Null(panel.Title.text);
			Assert.Contains(shown, TitledStage.Started);
			// Unregisters the prefab so later tests cannot load it.
			Resources.Place("Prefab/Stage/BigCardPanel", null);
			UnityEngine.Object.DestroyImmediate(prefab);
		}

		[Fact]
		public void WithNoHistoryRestoreLastSceneGoesToTheDefaultSceneOrNowhere()
		{
			SceneStage mainMenu = AddSceneStage(SID.MainMenuController);
			AddSceneStage(SID.LoginController);
			Run(StageManager.ChangeSceneNoRecord(SID.LoginController));

			// No record exists, so the default scene is loaded and its stage is restored from the
			// current one.
			Run(StageManager.RestoreLastScene());

			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal(new[] { "awake", "restore from LoginController" }, mainMenu.Calls);

			// With NONE as the default and no history, restore loads nothing: MainMenu stays
			// loaded and no main menu stage is registered.
			StageManager.Initialize(_files, _scenes, ROOT, SID.NONE);
			Run(StageManager.RestoreLastScene());

			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.False(StageManager.HasStage(SID.MainMenuController));
		}

		[Fact]
		public void OnlyARecordedChangeToAKnownSceneIsKeptInTheHistory()
		{
			AddSceneStage(SID.LoginController);
			AddSceneStage(SID.MainMenuController);
			AddSceneStage(SID.BattleGameController);
			Run(StageManager.ChangeSceneNoRecord(SID.LoginController));
			// This recorded change leaves Login in the history.
			Run(StageManager.ChangeScene(SID.MainMenuController));

			// The unrecorded change adds nothing. WarMap is not in the scene map, so that change
			// neither loads a scene nor touches the history.
			Run(StageManager.ChangeSceneNoRecord(SID.BattleGameController));
			Run(StageManager.ChangeScene(SID.WarMap));

			Assert.Equal("Battle", Application.loadedLevelName);
			Assert.Equal(SID.LoginController, StageManager.GetLastRecordSceneSID);

			// Empties the history.
			StageManager.ClearStageStack();

			Assert.Equal(SID.NONE, StageManager.GetLastRecordSceneSID);
		}

		[Fact]
		public void ASceneWithoutItsStageLoadsButRegistersNoStage()
		{
			// Named like the stage but without a BaseStage component.
			new GameObject(SID.LoginController.ToString()).transform.SetParent(_root.transform, false);

			Run(StageManager.ChangeScene(SID.LoginController));
			Run(StageManager.ChangeScene(SID.MainMenuController));

			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.False(StageManager.HasStage(SID.LoginController));
			Assert.False(StageManager.HasStage(SID.MainMenuController));
			// The change is still recorded though no stage was registered.
			Assert.Equal(SID.LoginController, StageManager.GetLastRecordSceneSID);
		}

		[Fact]
		public void BundleNamesPathsAndVersionsComeFromTheMaps()
		{
			Assert.Equal("Mail/Prefab/Stage", StageManager.GetBundleName(SID.MailController));
			Assert.Equal("Prefab/Stage/BigCardPanel", StageManager.GetCompletePath(SID.BigCardPanel));
			// An unmapped SID gives empty strings rather than throwing.
			Assert.Equal("", StageManager.GetBundleName(SID.WarMap));
			Assert.Equal("", StageManager.GetCompletePath(SID.WarMap));

			// Versions default to 1. A second set for the same SID does not replace the first, so
			// 5 stays.
			Assert.Equal(1, StageManager.GetBundleVer(SID.MailController));
			StageManager.SetBundleVer(SID.MailController, 5);
			StageManager.SetBundleVer(SID.MailController, 7);
			Assert.Equal(5, StageManager.GetBundleVer(SID.MailController));
			Assert.Equal(1, StageManager.GetBundleVer(SID.BigCardPanel));

			// Drops all set versions, back to the default 1.
			StageManager.ClearBundleVer();

			Assert.Equal(1, StageManager.GetBundleVer(SID.MailController));
		}
	}
}
