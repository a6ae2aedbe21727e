/*
 * Checks settings download, stage lookup and scene changes, and resource item construction, with a
 * LocalServer answering the patch requests. Before each test, the constructor points the loader at
 * the server's patch/ path and initializes the stage and settings maps. Dispose then resets the
 * settings, destroys the canvas root and stops the server. ServeGameSettings installs a fixed game
 * settings list and passes table-file requests to a callback from the test, so each test decides
 * how table downloads answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Engine.Loader;
using Engine.Resource;
using Engine.Settings;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using Xunit;

using static Game.Tests.Routines;

namespace Game.Tests
{
	public class SettingsTests : IDisposable
	{
		private const string ROOT = "SettingsTestsCanvas";

		private readonly LocalServer _server = new LocalServer();
		private readonly GameObject _root = new GameObject(ROOT);

		public SettingsTests()
		{
			LoaderManager.IsLocation = false;
			LoaderManager.Initialize(_server.Url + "patch/");
			SBStage.ExInitialize(ROOT, SID.MainMenuController);
			SBSettings.ExInitialize();
		}

		public void Dispose()
		{
			// Undoes the flag ServeGameSettings turns on, so the next test starts with it off.
			SettingsManager.IsEnText = false;
			SettingsManager.ResetSetting();
			UnityEngine.Object.DestroyImmediate(_root);
			_server.Dispose();
		}

		/// <summary>
		/// Answers gamesettings.txt with the given list; each table file answers as the callback says.
		/// </summary>
		private void ServeGameSettings(Func<LocalServer.Hit, KeyValuePair<int, string>> table)
		{
			// Only the settings list request, with its query string, gets the canned list: tables
			// basic 3, level 4, unknown 2 and prefabs Door 7, Season 2, Unknown 5.
			_server.Answer = hit => hit.Url.StartsWith("/patch/gamesettings.txt?")
				? LocalServer.Reply(200, "{\"preload\":{\"en\":{\"basic.txt\":3,\"level.txt\":4,\"unknown.txt\":2},"
					+ "\"prefabs\":{\"Door\":7,\"Season\":2,\"Unknown\":5}}}")
				: table(hit);
			// With this on, table files are asked for with the .en suffix, as in basic.en?v=3
			// below.
			SettingsManager.IsEnText = true;
		}

		[Fact]
		public void LoadGameSettingsAsksForTheListedTablesAndHandsTheBundleVersionsToStageManager()
		{
			// Every table file answers 404.
			ServeGameSettings(hit => LocalServer.Reply(404, ""));

			Run(Wait(SettingsManager.LoadGameSettings()));

			// The tables could not be downloaded, so the settings do not count as loaded.
			Assert.False(SettingsManager.IsLoaded);
			List<string> urls = _server.Hits.ConvertAll(h => h.Url);
			Assert.Contains(urls, u => u.StartsWith("/patch/gamesettings.txt?v="));
			// unknown.txt from the list is not requested, and the versions ride in the query.
			// Sorting makes the check independent of download order.
			Assert.Equal(new[] { "/patch/settings/basic.en?v=3", "/patch/settings/level.en?v=4" },
				new SortedSet<string>(urls.FindAll(u => u.StartsWith("/patch/settings/")), StringComparer.Ordinal));
			// Door and Season take their prefab versions from the list, while Book, absent from
			// it, reads the default 1.
			Assert.Equal(7, StageManager.GetBundleVer(SID.DoorController));
			Assert.Equal(2, StageManager.GetBundleVer(SID.SeasonController));
			Assert.Equal(1, StageManager.GetBundleVer(SID.BookController));
			Assert.Equal(0, SBSettings.Basic.RawData.Count);
		}

		[Fact]
		public void ATableWhoseFileCannotBeDecodedKeepsNoData()
		{
			// Every table file gets the same JSON, and the test expects neither table to keep row
			// 1 from it.
			ServeGameSettings(hit => LocalServer.Reply(200, "{\"1\":{\"cn_name\":\"gold\"}}"));
			int downloaded = 0;
			// Counts completed loads of table files only; the settings list itself is not under
			// /settings/.
			Action<LoadEvent> onLoad = e => downloaded += e.EvtType == LoadEventType.EVENT_TYPE_LOAD_COMPLETE && e.FileName.Contains("/settings/") ? 1 : 0;
			LoadEvent.AddCallback(onLoad);

			SettingsManager.LoadGameSettings();

			// Two completions are awaited: basic and level.
			Assert.True(FrameLoop.RunUntil(() => downloaded == 2, 10));
			LoadEvent.RemoveCallback(onLoad);
			// Runs frames for a further 0.2 so decoding can finish before the rows are read.
			FrameLoop.Run(0.2f);
			Assert.Null(SBSettings.Basic[1]);
			Assert.Null(SBSettings.Level[1]);
		}

		[Fact]
		public void SBStageMapsAStageToItsBundleAndASceneToItsScene()
		{
			Assert.Equal("prefabs/Door/DoorController/DoorController", StageManager.GetCompletePath(SID.DoorController));
			Assert.Equal("War/Prefab/WarAutoWarMsg", StageManager.GetCompletePath(SID.WarAutoWarMsg));
			// A scene SID has no bundle path, so its complete path is empty.
			Assert.Equal("", StageManager.GetCompletePath(SID.MainMenuController));

			// Going to battle and back leaves Main loaded and battle recorded as the scene last
			// left.
			Run(StageManager.ChangeScene(SID.BattleGameController));
			Run(StageManager.ChangeScene(SID.MainMenuController));

			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Equal(SID.MainMenuController, StageManager.GetNowSceneSID);
			Assert.Equal(SID.BattleGameController, StageManager.GetLastRecordSceneSID);
		}

		[Fact]
		public void SBResourceBuildsEachItemTypeFromServerDataOrAPackageSlot()
		{
			SBResource.ExInitialize();

			IResourceItem gold = SBResource.GetResoureItemFromPackage(ResourceItemType.GOLD, 5, 0);
			IResourceItem money = ResourceManager.GetResoureItemFromServer(Json.Parse("[2,30]"));

			Assert.IsType<GoldItem>(gold);
			Assert.Equal(5, gold.Count);
			Assert.IsType<MoneyItem>(money);
			Assert.Equal(30, money.Count);
			// A CONSUME package slot and server item type 12 both throw instead of returning an
			// item.
			Assert.Throws<InvalidOperationException>(() => SBResource.GetResoureItemFromPackage(ResourceItemType.CONSUME, 1, 4));
			Assert.Throws<InvalidOperationException>(() => ResourceManager.GetResoureItemFromServer(Json.Parse("[12,1]")));
		}
	}
}
