/*
 * Loads game settings. It downloads the gamesettings.txt manifest, fills the tables already in
 * _settingsMap from the files listed under preload/en, then hands prefab bundle versions from
 * preload/prefabs to StageManager. Tables load in parallel batches of _requestCount, as decrypted
 * text or as an asset bundle holding a SettingsScriptable, chosen by IsEnText. Initialize must run
 * first. A second caller waits for a load that is running, and any failed table leaves IsLoaded
 * false so the next call loads everything again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Engine.Loader;
using Engine.Stage;
using UnityEngine;
using Engine.Utility;

namespace Engine.Settings
{
	public class SettingsManager
	{
		protected static Dictionary<string, TableRowBase> _settingsMap = null;
		protected static Dictionary<string, SID[]> _bundleMap;

		protected static bool _isLoaded;
		protected static bool _isLoading;
		protected static int _requestCount;
		private static bool _hasLoadFailed;

		private static bool _isEnText;
		public static bool IsEnText { get { return _isEnText; } set { _isEnText = value; } }

		public static int GetSettingNumber()
		{
			return _settingsMap.Count;
		}

		/// <summary>
		/// Makes the next LoadGameSettings run a full load again; tables keep their current data
		/// until replaced.
		/// </summary>
		public static void ResetSetting()
		{
			_isLoaded = false;
			_isLoading = false;
		}

		public static bool IsLoaded { get { return _isLoaded; } }

		protected static void Initialize(int requestCount = 5)
		{
			_settingsMap = new Dictionary<string, TableRowBase>();
			_bundleMap = new Dictionary<string, SID[]>();

			_isLoaded = false;
			_isLoading = false;
			_requestCount = requestCount;
		}

		public static Coroutine LoadGameSettings()
		{
			return CoroutineEx.StartCoroutine(LoadGameSettingsRoutine());
		}

		static IEnumerator LoadGameSettingsRoutine()
		{
			if (_isLoaded == true)
			{
				yield break;
			}
			if (_isLoading == true)
			{
				// Waits for the running load only; when it ends, IsLoaded may still be false if
				// that load failed.
				while (_isLoading == true)
				{
					yield return null;
				}
			}
			else
			{
				_isLoading = true;

				DebugEx.Log("載入gamesetting.txt");
				LoadRequest req = new LoadRequest(LoadType.Download, "gamesettings.txt", -1);
				// A failed manifest download leaves req.Data null: nothing is loaded, IsLoaded
				// stays false and the next call retries.
				yield return LoaderManager.AddLoadRequest(req);
				if (req.Data != null)
				{
					Json gameSettings = req.Data.ExGetJson();
					_hasLoadFailed = false;
					yield return CoroutineEx.StartCoroutine(LoadSettings(gameSettings));
					LoadBundleVersion(gameSettings);
					_isLoaded = !_hasLoadFailed;
				}
				_isLoading = false;
			}
		}

		static IEnumerator LoadSettings(Json gameSettings)
		{
			Json enSettings = gameSettings["preload"]["en"];
			List<IEnumerator> tempList = new List<IEnumerator>();

			foreach (string enKey in enSettings.Keys)
			{
				// Table keys are mapped to the .en name used in _settingsMap, e.g. item.txt
				// becomes item.en; keys with no table in the map are skipped.
				string enName = Path.ChangeExtension(enKey, "en");

				if (_settingsMap.ContainsKey(enName))
				{
					int enVersion = enSettings[enKey].IntValue;
					if (_isEnText)
					{
						tempList.Add(LoadingEN(enName, enVersion));
					}
					else
					{
						tempList.Add(LoadingENScriptable(enName, enVersion));
					}
				}

				// With _requestCount 5 and 12 matching tables, batches of 5, 5 and 2 run, and each
				// batch waits for all its loads before the next starts.
				if (tempList.Count >= _requestCount)
				{
					yield return CoroutineEx.StartParallelRoutines(tempList.ToArray());
					tempList.Clear();
				}
			}

			if (tempList.Count > 0)
			{
				yield return CoroutineEx.StartParallelRoutines(tempList.ToArray());
			}
		}

		static IEnumerator LoadingEN(string filename, int version = -1)
		{
			DebugEx.Log("--讀取設定檔:", filename, "[", version, "]");
			LoadRequest req = new LoadRequest(LoadType.Download, string.Format("settings/{0}", filename), version);
			yield return LoaderManager.AddLoadRequest(req);
			if (req.Data != null)
			{
				_settingsMap[filename].SetData(req.Data.ExGetDecryptedJson());
			}
			else
			{
				_hasLoadFailed = true;
			}
		}

		static IEnumerator LoadingENScriptable(string filename, int version = -1)
		{
			string scriptableName = LoaderManager.ChangeToBundlePath(filename);
			DebugEx.Log("--讀取設定檔:", scriptableName, "[", version, "]");
			LoadRequest req = new LoadRequest(LoadType.CacheOrDownload, string.Format("settings/{0}", scriptableName), version);
			yield return LoaderManager.AddLoadRequest(req);

			if (req.Data != null)
			{
				SettingsScriptable settingsScriptable = (SettingsScriptable)req.Data.assetBundle.mainAsset;
				_settingsMap[filename].SetData(settingsScriptable.DecryptedJson);
				// The decrypted JSON is taken before Unload(true), which also destroys the loaded
				// asset.
				req.Data.assetBundle.Unload(true);
			}
			else
			{
				_hasLoadFailed = true;
			}
		}

		static void LoadBundleVersion(Json gameSettings)
		{
			Json bundles = gameSettings["preload"]["prefabs"];
			StageManager.ClearBundleVer();
			if (bundles.Count > 0)
			{
				foreach (string name in bundles.Keys)
				{
					SetBundleVersion(name, bundles[name].IntValue);
				}
			}
		}

		static void SetBundleVersion(string filename, int version = 1)
		{
			DebugEx.Log("--讀取prefab版本:", filename, "[", version, "]");
			if (_bundleMap.ContainsKey(filename))
			{
				for (int i = 0; i < _bundleMap[filename].Length; i++)
				{
					StageManager.SetBundleVer(_bundleMap[filename][i], version);
				}
			}
		}
	}
}
