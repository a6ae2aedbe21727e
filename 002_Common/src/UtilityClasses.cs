/*
 * Small static helpers used across the game: JSON member attributes, app pause events, bug
 * reporting, color parsing, coroutine hosting, time formatting, logging, random values and timers.
 * ApplicationEx, CoroutineEx and TimerEx each rely on their own hidden MonoBehaviour singleton. It
 * is created lazily on first access, kept across scene loads and hidden from the hierarchy, so
 * work it runs does not die with the scene object that asked for it. BugReport runs its upload
 * through CoroutineEx, and DebugEx joins its arguments into one Unity log line. The remaining
 * helpers work only from their arguments and from Unity's Random and Screen state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using Cyrevio;
using UnityEngine;
using Engine;
using Engine.Utility;

/// <summary>
/// Attribute with no data, so only its presence on a field or property counts. AllowMultiple false
/// limits it to one per member.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class JsonIgnoreAttribute : Attribute
{
}

/// <summary>
/// Carries one alias name for a field or property, at most one per member. The JsonExample classes
/// put short aliases such as "n" and "i" on their members.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class JsonNameAttribute : Attribute
{
	public JsonNameAttribute(string aliasName)
	{
		AliasName = aliasName;
	}
	public string AliasName { get; private set; }

	/// <summary>
	/// Yields just the alias, so the attribute prints as the name it carries.
	/// </summary>
	public override string ToString()
	{
		return AliasName;
	}
}

/// <summary>
/// 作為Application統一事件管理
/// </summary>
public class ApplicationEx
{
	/// <summary>
	/// Reading or writing either event creates the hidden executor if it does not exist yet. A
	/// plain assignment replaces the stored delegate, while += reads and then writes it, so
	/// handlers added earlier are kept.
	/// </summary>
	public static Action OnAppPause
	{
		get { return ApplicationExecutor.Instance.OnAppPause; }
		set { ApplicationExecutor.Instance.OnAppPause = value; }
	}

	public static Action OnAppRestore
	{
		get { return ApplicationExecutor.Instance.OnAppRestore; }
		set { ApplicationExecutor.Instance.OnAppRestore = value; }
	}

	/// <summary>
	/// Hidden host that receives Unity's OnApplicationPause message and routes it to the two
	/// delegates.
	/// </summary>
	private class ApplicationExecutor : MonoBehaviour
	{
		private static ApplicationExecutor _instance = null;

		public static ApplicationExecutor Instance
		{
			get
			{
				// Creating the GameObject with the component type adds the component at once, and
				// its Awake runs while _instance is still null. That is why this first object is
				// not destroyed as a duplicate.
				if (_instance == null)
				{
					Type type = typeof(ApplicationExecutor);
					GameObject go = new GameObject(type.ToString(), type);
					// DontDestroyOnLoad keeps the host across scene loads, and HideAndDontSave
					// keeps it out of the hierarchy and out of saved scenes.
					DontDestroyOnLoad(go);
					go.hideFlags = HideFlags.HideAndDontSave;
					_instance = go.GetComponent<ApplicationExecutor>();
				}

				return _instance;
			}
		}

		public Action OnAppPause = null;
		public Action OnAppRestore = null;

		void Awake()
		{
			// A copy that appears after the singleton is set destroys itself, so only one host
			// passes on pause messages.
			if (_instance != null)
			{
				Destroy(gameObject);
				return;
			}
		}

		void OnApplicationPause(bool paused)
		{
			// paused true fires OnAppPause and false fires OnAppRestore. A delegate left null is
			// skipped.
			if (paused)
			{
				if (OnAppPause != null)
				{
					OnAppPause();
				}
			}
			else
			{
				if (OnAppRestore != null)
				{
					OnAppRestore();
				}
			}
		}
	}
}


/// <summary>
/// Bug回報
/// </summary>
public static class BugReport
{
	public enum Project
	{
		SBM,
		PB,
	}

	/// <summary>
	/// Endpoint that receives the multipart form posted by InnerSendBug.
	/// </summary>
	private const string REPORT_PATH = "http://reports.example:8080/apps/bug_report/report.php";

	/// <summary>
	/// 傳送Bug
	/// </summary>
	public static YieldInstruction SendBug(Project project, string name, string id, string title, string content, string details)
	{
        // Runs the upload on the shared coroutine host and returns the Coroutine. A caller can
        // yield on it and then read LastSendError and LastSuccessId.
        return CoroutineEx.StartCoroutine(InnerSendBug(project, name, id, title, content, details));
	}

    private static IEnumerator InnerSendBug(Project project, string name, string id, string title, string content, string details)
    {
        // ReadPixels in ScreenShot needs a fully rendered frame, so the upload waits for the end
        // of the frame before it builds the form.
        yield return new WaitForEndOfFrame();
        var form = new WWWForm();
        // The enum name is sent in lower case. The details go as a UTF-8 text file and the
        // screenshot as a PNG, each in its own files[] slot.
        form.AddField("project", project.ToString().ToLower());
        form.AddField("name", name);
        form.AddField("account", id);
        form.AddField("bug", title);
        form.AddField("content", content);
        form.AddBinaryData("files[0]", System.Text.Encoding.UTF8.GetBytes(details), "details.txt", "application/octet-stream");
        form.AddBinaryData("files[1]", ScreenShot(), "screenshot.png", "image/png");
        var www = new WWW(REPORT_PATH, form);
        yield return www;
        // An empty error counts as success, and the response body is read as the numeric report
        // id; a body that is not a number makes Convert.ToInt32 throw inside the coroutine. On
        // failure the error text is kept and the id is set to 0.
        if (string.IsNullOrEmpty(www.error))
        {
            LastSendError = null;
            LastSuccessId = Convert.ToInt32(www.text);
        }
        else
        {
            LastSendError = www.error;
            LastSuccessId = 0;
        }
    }
    /// <summary>
    /// Both hold only the result of the most recent send to finish, and every send shares them, so
    /// overlapping sends overwrite each other.
    /// </summary>
    public static string LastSendError { get; private set; }
    public static int LastSuccessId { get; private set; }

	/// <summary>
	/// 螢幕截圖
	/// </summary>
	private static byte[] ScreenShot()
	{
		// Captures the whole screen from the bottom-left corner into an RGB24 texture without
		// mipmaps, then encodes it as PNG. The texture is destroyed afterwards because a Texture2D
		// is not freed by garbage collection alone.
		int cropWidth = Screen.width;
		int cropHeight = Screen.height;
		Texture2D tex = new Texture2D(cropWidth, cropHeight, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, cropWidth, cropHeight), 0, 0);
		tex.Apply();
		byte[] data = tex.EncodeToPNG();
		UnityEngine.Object.Destroy(tex);
		return data;
	}

}

/// <summary>
/// 顏色工具
/// </summary>
public static class ColorEx
{
	/// <summary>
	/// 十六進位轉色碼
	/// </summary>
	public static Color GetColorFromHex(string hexColor)
	{
		// Only "#" is removed, so "#FF8000" and "FF8000" both parse as hex. A "0x" prefix or any
		// non-hex text makes int.Parse throw.
		return GetColorFromHex(int.Parse(hexColor.Replace("#", string.Empty), NumberStyles.HexNumber));
	}

	/// <summary>
	/// 十六進位轉色碼
	/// </summary>
	public static Color GetColorFromHex(int hexColor)
	{
		// The masks pick one byte per channel: 0xFF8000 gives r 255, g 128 and b 0, which become
		// about (1, 0.502, 0). Any digits above the low six hex digits are dropped.
		var r = (hexColor & 0xFF0000) >> 16;
		var g = (hexColor & 0x00FF00) >> 8;
		var b = (hexColor & 0x0000FF);
		return GetColorFromRGB(r, g, b);
	}

	/// <summary>
	/// RGB值轉色碼
	/// </summary>
	public static Color GetColorFromRGB(int r, int g, int b)
	{
		// Each channel from 0 to 255 is divided by 255f into Unity's 0 to 1 range, with no
		// clamping. This Color constructor sets alpha to 1.
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	/// <summary>
	/// RGBA值轉色碼
	/// </summary>
	public static Color GetColorFromRGB(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}
}

/// <summary>
/// 統一使用一個物件來進行開啟與關閉協程，
/// 避免因為MonoBehaviour隨著場景銷毀而刪除了內部的協程而導致無法關閉，
/// 或輸出到正在銷毀中的物件，使得輸出的內容無法顯示。
/// </summary>
public static class CoroutineEx
{
    /// <summary>
    /// 開啟協程
    /// </summary>
    public static UnityEngine.Coroutine WaitForFixedSeconds(float time)
    {
        return StartCoroutine(new Cyrevio.Routines.WaitForFixedSeconds(time));
    }

    /// <summary>
    /// Without a target, the routine runs on the shared host but is not recorded in the per-target
    /// map. StopCoroutine(target) cannot reach it, only StopCoroutine with the same enumerator can.
    /// </summary>
    public static UnityEngine.Coroutine StartCoroutine(IEnumerator routine)
    {
        return StartCoroutineExecutor.instance.StartCoroutine(routine);
    }

    /// <summary>
    /// Records the routine under its target before starting it, so StopCoroutine(target) can later
    /// stop every routine started for that key.
    /// </summary>
    public static Coroutine StartCoroutine(object target, IEnumerator routine)
    {
        return StartCoroutineExecutor.instance.StartCoroutine(target, routine);
    }

    /// <summary>
    /// 開啟平行多項協程
    /// </summary>
    public static Coroutine StartParallelRoutines(params IEnumerator[] routines)
    {
        // Only the combined enumerator is started, and it is the one tracked when a target is
        // given. Stopping one of the inner routines by reference does not reach it.
        return StartCoroutine(ParallelRoutines(routines));
    }

    public static Coroutine StartParallelRoutines(object target, params IEnumerator[] routines)
    {
        return StartCoroutine(target, ParallelRoutines(routines));
    }

    /// <summary>
    /// 開啟順序多項協程
    /// </summary>
    public static Coroutine StartSerialRoutines(params IEnumerator[] routines)
    {
        return StartCoroutine(SerialRoutines(routines));
    }

    public static Coroutine StartSerialRoutines(object target, params IEnumerator[] routines)
    {
        return StartCoroutine(target, SerialRoutines(routines));
    }

    /// <summary>
    /// 停止特定物件協程
    /// </summary>
    public static void StopCoroutine(object target)
    {
        StartCoroutineExecutor.instance.StopCoroutineFromTarget(target);
    }

    /// <summary>
    /// 停止特定協程
    /// </summary>
    public static void StopCoroutine(params IEnumerator[] routines)
    {
        // Each routine is stopped by enumerator reference, which only matches routines this host
        // started. The per-target map is not touched.
        routines.ForEach(r =>
        {
            StartCoroutineExecutor.instance.StopCoroutine(r);
        });
    }

    /// <summary>
    /// ParallelRoutine的生成
    /// </summary>
    public static IEnumerator ParallelRoutines(params IEnumerator[] routines)
    {
        return new ParallelRoutine(routines);
    }

    /// <summary>
    /// SerialRoutine的生成
    /// </summary>
    public static IEnumerator SerialRoutines(params IEnumerator[] routines)
    {
        return new SerialRoutine(routines);
    }

    public static IEnumerator EmptyRoutine
    {
        get { return new EmptyRoutine(); }
    }

    private class StartCoroutineExecutor : MonoBehaviour
    {
        private static StartCoroutineExecutor _instance = null;

        public static StartCoroutineExecutor instance
        {
            get
            {
                if (_instance == null)
                {
                    Type type = typeof(StartCoroutineExecutor);
                    GameObject go = new GameObject(type.ToString(), type);
                    DontDestroyOnLoad(go);
                    go.hideFlags = HideFlags.HideAndDontSave;
                    _instance = go.GetComponent<StartCoroutineExecutor>();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Maps each target to the routines started for it. Entries are removed only by
        /// StopCoroutineFromTarget, so finished routines stay listed until then.
        /// </summary>
        private Dictionary<object, List<IEnumerator>> _maps = new Dictionary<object, List<IEnumerator>>();

        void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }
        }

        void OnApplicationQuit()
        {
            DestroyImmediate(gameObject);
            // Clears the static reference together with the destroyed host.
            _instance = null;
        }

        public UnityEngine.Coroutine StartCoroutine(object target, IEnumerator routine)
        {
            // A target seen for the first time gets a new list, and later routines for the same
            // target are appended. A null target makes the Dictionary throw.
            if (_maps.ContainsKey(target))
            {
                _maps[target].Add(routine);
            }
            else
            {
                List<IEnumerator> routines = new List<IEnumerator>();
                routines.Add(routine);
                _maps.Add(target, routines);
            }

            return base.StartCoroutine(routine);
        }

        public void StopCoroutineFromTarget(object target)
        {
            // An unknown target is ignored. Otherwise every listed routine is stopped, including
            // ones that already finished, and the target's entry is dropped.
            if (!_maps.ContainsKey(target))
            {
                return;
            }

            _maps[target].ForEach(r =>
            {
                base.StopCoroutine(r);
            });

            _maps[target].Clear();
            _maps.Remove(target);
        }
    }

}


public static class DateTimeEx
{
	/// <summary>
	/// Unpacks a number laid out as the year digits followed by two digits each for month, day and
	/// hour; minutes and seconds are always 0. Digits that form no valid date make the DateTime
	/// constructor throw.
	/// </summary>
	public static DateTime GetDateByInt(long date)
	{
		var year = (int)(date / 1000000);
		var month = (int)(date / 10000) % 100;
		var day = (int)((date / 100) % 100);
		var hour = (int)(date % 100);
		return new DateTime(year, month, day, hour, 0, 0);
	}

	/// <summary>
	/// 取得時間格式化字串(h, m, s)
	/// </summary>
	public static string GetTimeFormatBySec(int time, string format = "{h}:{m}:{s}")
	{
		// No zero padding and no wrap into days. With the default format, 3725 gives "1:2:5" and
		// 90000 gives "25:0:0".
		var sec = time % 60;
		var min = (time / 60) % 60;
		var hour = time / 3600;
		return format.Replace("{h}", hour.ToString()).Replace("{m}", min.ToString()).Replace("{s}", sec.ToString());
	}

	/// <summary>
	/// 取得時間格式化字串(m, s)
	/// </summary>
	public static string GetMinSecFormaBySec(int time, string format = "{m}:{s}")
	{
		// Minutes are not wrapped into hours, and each part gets a leading zero below 10. 3725
		// gives "62:05" and 65 gives "01:05".
		var min = time / 60;
		var sec = time % 60;
		string smin = min.ToString();
		string ssec = sec.ToString();
		if(min < 10){
			smin = "0" + smin;
		}
		if(sec < 10){
			ssec = "0" + ssec;
		}
		
		return format.Replace("{m}", smin).Replace("{s}", ssec);
	}
	/// <summary>
	/// utc時間轉換+時區
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public static System.DateTime GetUTCByTimeStamp(int time){
		// Reads the value as seconds since the Unix epoch in UTC, then converts it to the device's
		// local time zone.
		System.DateTime dtStart = new System.DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		System.DateTime dtNow = dtStart.AddSeconds(time);
		dtNow = dtNow.ToLocalTime();
		return dtNow;
	}
	

}

public static class DebugEx
{
    /// <summary>
    /// Takes any number of values and passes message.ExJoin(" ") to Unity's log, so a label and a
    /// value can be passed as separate arguments.
    /// </summary>
    public static void Log(params object[] message)
    {
        UnityEngine.Debug.Log(message.ExJoin(" "));
    }

    public static void LogError(params object[] message)
    {
        UnityEngine.Debug.LogError(message.ExJoin(" "));
    }

    public static void LogWarning(params object[] message)
    {
        UnityEngine.Debug.LogWarning(message.ExJoin(" "));
    }
}

public static class RandomEx
{
	/// <summary>
	/// 取得布林隨機值
	/// </summary>
	public static bool GetBool()
	{
		// True when the random int is not negative, which over the full int range happens about
		// half the time.
		return GetInt() >= 0;
	}

	/// <summary>
	/// 取得整數隨機值
	/// </summary>
	public static int GetInt(int min = int.MinValue, int max = int.MaxValue)
	{
		// Unity's integer Range excludes max. So the default call never returns int.MaxValue, and
		// GetOne's index stays below items.Length.
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// 取得浮點數隨機值
	/// </summary>
	public static float GetFloat(float min = float.MinValue, float max = float.MaxValue)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// 隨機選出其中一個選項
	/// </summary>
	public static T GetOne<T>(params T[] items)
	{
        // Null or empty input returns default(T) instead of throwing, which is null for reference
        // types.
        if (items == null || items.Length == 0) return default(T);

		var index = GetInt(0, items.Length);
		return items[index];
	}
}

public class TimerEx
{

    /// <summary>
    /// 以delta time倒數
    /// </summary>
    public static void OnTimer(float stepTime, Action<float> callback)
    {
        // The timer is only queued here. It joins the active list at the end of the executor's
        // next Update, so its first callback comes one frame later at the earliest.
        TimerExecutor.instance.AddTimer(null, false, stepTime, callback);
    }

    /// <summary>
    /// 以delta time倒數
    /// </summary>
    public static void OnTimer(object target, float stepTime, Action<float> callback)
    {
        TimerExecutor.instance.AddTimer(target, false, stepTime, callback);
    }

    /// <summary>
    /// 固定以每隔stepTime觸發一次回呼
    /// </summary>
    public static void OnFixedTimer(float stepTime, Action<float> callback)
    {
        // A fixed timer calls back once for each elapsed step, passing stepTime each time. The
        // other kind calls back once with all whole steps that have passed.
        TimerExecutor.instance.AddTimer(null, true, stepTime, callback);
    }

    /// <summary>
    /// 固定以每隔stepTime觸發一次回呼
    /// </summary>
    public static void OnFixedTimer(object target, float stepTime, Action<float> callback)
    {
        TimerExecutor.instance.AddTimer(target, true, stepTime, callback);
    }

    /// <summary>
    /// 解除綁定計時器 (注意：相同的callback就算時間不一樣也會解綁)
    /// </summary>
    public static void RemoveTimer(Action<float> callback)
    {
        // Returns early when no executor exists, so removing a timer never creates the hidden host
        // just to find nothing.
        if (TimerExecutor._instance == null) return;
        TimerExecutor.instance.RemoveTimer(callback);
    }

    /// <summary>
    /// 解除綁定計時器
    /// </summary>
    public static void RemoveTimer(object target)
    {
        if (TimerExecutor._instance == null) return;
        TimerExecutor.instance.RemoveTimer(target);
    }

    private class TimerExecutor : MonoBehaviour
    {
        /// <summary>
        /// _timers is the active list. _adds and _removes queue changes, so callbacks can add or
        /// remove timers without changing _timers while Update loops over it.
        /// </summary>
        private List<TimerObj> _timers = new List<TimerObj>();
        private List<TimerObj> _adds = new List<TimerObj>();
        private List<TimerObj> _removes = new List<TimerObj>();

        internal static TimerExecutor _instance = null;
        public static TimerExecutor instance
        {
            get
            {
                if (_instance == null)
                {
                    Type type = typeof(TimerExecutor);
                    GameObject go = new GameObject(type.ToString(), type);
                    DontDestroyOnLoad(go);
                    go.hideFlags = HideFlags.HideAndDontSave;
                    _instance = go.GetComponent<TimerExecutor>();
                }

                return _instance;
            }
        }

        void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }
        }

        void OnApplicationQuit()
        {
            DestroyImmediate(gameObject);
            _instance = null;
        }

        /// <summary>
        /// prevTime starts at the moment the timer is added and uses realtimeSinceStartup, so
        /// timing ignores Time.timeScale.
        /// </summary>
        public void AddTimer(object target, bool isFixed, float stepTime, Action<float> callback)
        {
            _adds.Add(new TimerObj
            {
                isFixed = isFixed,
                target = target,
                prevTime = Time.realtimeSinceStartup,
                stepTime = stepTime,
                callback = callback
            });
        }

        /// <summary>
        /// Delegate equality compares target and method, so a newly created lambda with the same
        /// body does not match one registered earlier.
        /// </summary>
        public void RemoveTimer(Action<float> callback)
        {
            // A timer still waiting in _adds is dropped from there too.
            _removes.AddRange(_timers.FindAll(t => t.callback == callback));
            _adds.RemoveAll(t => t.callback == callback);
        }

        public void RemoveTimer(object target)
        {
            // A null target matches every timer added through the overloads that take no target.
            _removes.AddRange(_timers.FindAll(t => t.target == target));
            _adds.RemoveAll(t => t.target == target);
        }

        void Update()
        {
            if(_timers.Count > 0)
            {
                // max is read once, and because AddTimer only writes to _adds, the count cannot
                // change during the pass. Timers queued for removal still fire in this pass and
                // are dropped after it.
                for(int i = 0, max = _timers.Count; i < max; i++)
                {
                    var t = _timers[i];
                    var now = Time.realtimeSinceStartup;
                    if(t.isFixed)
                    {
                        // Example: with stepTime 0.5 and 1.2 s since prevTime, the callback runs
                        // twice with 0.5 and prevTime moves forward by 1.0, leaving 0.2 toward the
                        // next step.
                        while(now - t.prevTime >= t.stepTime)
                        {
                            t.callback(t.stepTime);
                            t.prevTime += t.stepTime;
                        }
                    }
                    else
                    {
                        // Example: with pass 1.25 and stepTime 0.4, shoot is 3 and delta is 1.2,
                        // so the callback runs once with 1.2 instead of three times with 0.4.
                        var pass = now - t.prevTime;
                        if(pass >= t.stepTime)
                        {
                            int shoot = (int)(pass / t.stepTime);
                            float delta = t.stepTime * shoot;
                            t.callback(delta);
                            // prevTime moves to now less the leftover time, here 0.05, so
                            // the leftover counts towards the next step.
                            t.prevTime = now - (pass - delta);
                        }
                    }
                }
            }

            // Queued removals are applied before newly queued timers are merged in.
            if(_removes.Count > 0)
            {
                for(int i = 0, max = _removes.Count; i < max; i++)
                {
                    _timers.Remove(_removes[i]);
                }
                _removes.Clear();
            }

            if(_adds.Count > 0)
            {
                _timers.AddRange(_adds);
                _adds.Clear();
            }
        }

        /// <summary>
        /// prevTime marks the last step boundary already handed to the callback. target only groups
        /// timers so RemoveTimer(object) can find them.
        /// </summary>
        private class TimerObj
        {
            public bool isFixed;
            public Action<float> callback;
            public float prevTime;
            public float stepTime;
            public object target;
        }
    }
}
