// Stand-in for the in-game log viewer (Reporter): it holds the entry a player selects and the button's callback; it keeps no log and there is no viewer to draw.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public enum _LogType
	{
		Assert,
		Error,
		Exception,
		Log,
		Warning,
	}

	public class Log
	{
		public _LogType logType;
		public string condition;
		public string stacktrace;
	}

	public static Reporter Instance { get; private set; }

	public Action OnCyrevioButtonClick;

	public Log selectedLog;

	private void Awake()
	{
		Instance = this;
	}
}

public class ReporterMessageReceiver : MonoBehaviour
{
}
