using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Datas;
using Engine.Loader;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoaderTests : IDisposable
	{
		private readonly LocalServer _server = new LocalServer();
		private readonly List<LoadEvent> _events = new List<LoadEvent>();
		private readonly Action<LoadEvent> _onLoad;

		public LoaderTests()
		{
			_onLoad = e => _events.Add(e);
			LoadEvent.AddCallback(_onLoad);
			LoaderManager.IsLocation = false;
			LoaderManager.Initialize(_server.Url + "patch/");
			DatasManager.Initialize();
		}

		public void Dispose()
		{
			LoadEvent.RemoveCallback(_onLoad);
			_server.Dispose();
		}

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
			bool[] done = { false };
			CoroutineEx.StartCoroutine(Then(wait, () => done[0] = true));
			return () => done[0];
		}

		private static void Run(IEnumerator routine)
		{
			Assert.True(FrameLoop.RunUntil(Awaited(CoroutineEx.StartCoroutine(routine)), 10));
		}

		/// <summary>
		/// The URLs asked for that hold one of the names; a routine another test left running may
		/// ask this server for its own files.
		/// </summary>
		private List<string> Urls(params string[] names)
		{
			return _server.Hits.ConvertAll(h => h.Url).FindAll(u => Array.Exists(names, u.Contains));
		}

		private List<string> Kinds(string name)
		{
			return _events.FindAll(e => e.EvtType != LoadEventType.EVENT_TYPE_LOAD_PROGRESS && e.FileName.Contains(name)).ConvertAll(e => e.EvtType);
		}

		[Fact]
		public void LoaderManagerFetchesAFileFromTheBaseUrl()
		{
			_server.Answer = hit => LocalServer.Reply(200, "{\"teams\":2}");
			LoadRequest request = new LoadRequest(LoadType.Download, "tables/teams.json", 3);

			Assert.True(FrameLoop.RunUntil(Awaited(LoaderManager.AddLoadRequest(request)), 5));

			Assert.Equal("/patch/tables/teams.json?v=3", Assert.Single(Urls("teams")));
			Assert.Equal(2, request.Data.ExGetJson()["teams"].IntValue);
			Assert.Equal(new[] { LoadEventType.EVENT_TYPE_LOAD_START, LoadEventType.EVENT_TYPE_LOAD_COMPLETE }, Kinds("teams"));
			Assert.All(_events.FindAll(e => e.FileName.Contains("teams")), e => Assert.Equal(_server.Url + "patch/tables/teams.json?v=3", e.FileName));
		}

		[Fact]
		public void DatasManagerKeepsADownloadByItsStorageType()
		{
			Run(DatasManager.PreloadTexture("img/weak.png", 2, StorageType.WeakSave));
			Run(DatasManager.PreloadTexture("img/strong.png", 2, StorageType.StrongSave));

			Assert.Equal(new[] { "/patch/img/weak.png?v=2", "/patch/img/strong.png?v=2" }, Urls("weak", "strong"));
			Assert.IsAssignableFrom<Texture>(DatasManager.GetFromDataStorage("img/weak", 2));
			DatasManager.ClearWeak();
			Assert.Null(DatasManager.GetFromDataStorage("img/weak", 2));
			Assert.IsAssignableFrom<Texture>(DatasManager.GetFromDataStorage("img/strong", 2));
		}

		[Fact]
		public void TheVersionGoesOnTheUrlOfADownloadButNotOfACachedBundle()
		{
			long before = DateTime.Now.Ticks / 10000000;
			LoadRequest unversioned = new LoadRequest(LoadType.Download, "news.txt");
			LoadRequest bundle = new LoadRequest(LoadType.CacheOrDownload, LoaderManager.ChangeToBundlePath("ui.unity3d"), 5);

			Func<bool> unversionedDone = Awaited(LoaderManager.AddLoadRequest(unversioned));
			Func<bool> bundleDone = Awaited(LoaderManager.AddLoadRequest(bundle));
			Assert.True(FrameLoop.RunUntil(() => unversionedDone() && bundleDone(), 5));

			List<string> urls = _server.Hits.ConvertAll(h => h.Url);
			Assert.Contains("/patch/ui_Android.asset", urls);
			string news = Assert.Single(urls, u => u.StartsWith("/patch/news.txt?v="));
			long stamp = long.Parse(news.Substring("/patch/news.txt?v=".Length));
			Assert.InRange(stamp, before, DateTime.Now.Ticks / 10000000);
			Assert.NotNull(bundle.Data.assetBundle);
		}

		[Fact]
		public void AFetchIsTriedThreeTimesBeforeItFailsAndAFailedOneIsNotKept()
		{
			_server.Answer = hit => LocalServer.Reply(Urls("retry").Count == 1 ? 500 : 200, "ok");
			LoadRequest recovered = new LoadRequest(LoadType.Download, "retry.txt", 1);
			Assert.True(FrameLoop.RunUntil(Awaited(LoaderManager.AddLoadRequest(recovered)), 5));
			Assert.Equal("ok", recovered.Data.text);
			Assert.Equal(2, Urls("retry").Count);

			_events.Clear();
			_server.Answer = hit => LocalServer.Reply(404, "");
			TextureDataRequest missing = new TextureDataRequest("img/missing.png", 2);
			Run(DatasManager.Load(missing, StorageType.StrongSave));

			Assert.Equal(3, Urls("missing").Count);
			Assert.Equal(new[] { LoadEventType.EVENT_TYPE_LOAD_START, LoadEventType.EVENT_TYPE_LOAD_FAIL }, Kinds("missing"));
			Assert.Null(missing.MainData);
			Assert.Null(DatasManager.GetFromDataStorage("img/missing", 2));
		}

		[Fact]
		public void StorageAnswersALoadOnlyForAsNewAVersionAndKeepsNothingForStorageTypeNot()
		{
			TextureDataRequest first = new TextureDataRequest("img/a.png", 3);
			Run(DatasManager.Load(first));
			TextureDataRequest older = new TextureDataRequest("img/a.png", 2);
			Run(DatasManager.Load(older));

			Assert.Single(Urls("img/a"));
			Assert.NotNull(first.MainData);
			Assert.Same(first.MainData, older.MainData);

			TextureDataRequest newer = new TextureDataRequest("img/a.png", 4);
			Run(DatasManager.Load(newer));
			Assert.Equal("/patch/img/a.png?v=4", Urls("img/a")[1]);
			Assert.Same(newer.MainData, DatasManager.GetFromDataStorage("img/a", 4));

			TextureDataRequest unkept = new TextureDataRequest("img/b.png", 2);
			Run(DatasManager.Load(unkept, StorageType.Not));
			Assert.NotNull(unkept.MainData);
			Assert.Null(DatasManager.GetFromDataStorage("img/b", 2));
		}

		[Fact]
		public void OnlyTheLastBundleIsHeldAndAHeldBundleIsNotFetchedAgain()
		{
			Run(DatasManager.PreloadAssetBundle("bundle/ui.unity3d", 2));
			Run(DatasManager.PreloadAssetBundle("bundle/ui.unity3d", 2));
			Run(DatasManager.PreloadAssetBundle("bundle/map.unity3d", 1));
			Run(DatasManager.PreloadAssetBundle("bundle/ui.unity3d", 2));

			Assert.Equal(new[] { "/patch/bundle/ui_Android.asset", "/patch/bundle/map_Android.asset", "/patch/bundle/ui_Android.asset" }, Urls("bundle/"));
		}

		[Fact]
		public void TheStorageLimitEvictsTheOldestWeakEntryButNeverAStrongOne()
		{
			DatasStorage storage = new DatasStorage(3);
			storage.Add("a", "A", 1, StorageType.WeakSave);
			storage.Add("b", "B", 1, StorageType.StrongSave);
			storage.Add("c", "C", 1, StorageType.WeakSave);

			storage.Add("d", "D", 1, StorageType.WeakSave);
			Assert.Null(storage.Load("a", 1));
			Assert.Equal("C", storage.Load("c", 1));

			storage.Add("e", "E", 1, StorageType.StrongSave);
			Assert.Null(storage.Load("c", 1));
			Assert.Equal("D", storage.Load("d", 1));

			storage.Add("f", "F", 1, StorageType.StrongSave);
			storage.Add("g", "G", 1, StorageType.StrongSave);
			Assert.Null(storage.Load("d", 1));
			Assert.Equal(new[] { "B", "E", "F", "G" }, Array.ConvertAll(new[] { "b", "e", "f", "g" }, k => storage.Load(k, 1)));
		}

		[Fact]
		public void ReAddingAKeyReplacesItOnlyForANewerVersionOrAnotherStorageType()
		{
			DatasStorage storage = new DatasStorage(10);
			storage.Add("a", "v2", 2, StorageType.WeakSave);

			storage.Add("a", "same", 2, StorageType.WeakSave);
			storage.Add("a", "v1", 1, StorageType.WeakSave);
			Assert.Equal("v2", storage.Load("a", 2));

			storage.Add("a", "v3", 3, StorageType.WeakSave);
			Assert.Equal("v3", storage.Load("a", 3));
			Assert.Null(storage.Load("a", 4));

			storage.Add("a", "strong", 3, StorageType.StrongSave);
			storage.Clear(StorageType.WeakSave);
			Assert.Equal("strong", storage.Load("a", 3));
		}
	}
}
