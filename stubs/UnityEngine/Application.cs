// Stand-in for UnityEngine's Application and PlayerPrefs: level loading records the level's name (scenes are not written); PlayerPrefs keeps its values in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer = 13,
		Android = 11,
		IPhonePlayer = 8,
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
	}

	public static class Application
	{
		private static string _loadedLevelName = "";

		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>
		/// This is always LinuxPlayer; Unity reports the platform the player really runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string dataPath
		{
			get { return System.AppContext.BaseDirectory; }
		}

		public static int targetFrameRate { get; set; }

		public static string loadedLevelName
		{
			get { return _loadedLevelName; }
		}

		public static void LoadLevel(string name)
		{
			_loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
		}

		/// <summary>
		/// The level is recorded inside this call and the operation is already done; Unity loads
		/// over later frames, and isDone turns true only then.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			_values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			_values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			_values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return _values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			_values.Remove(key);
		}

		public static void DeleteAll()
		{
			_values.Clear();
		}

		public static void Save()
		{
		}
	}
}
