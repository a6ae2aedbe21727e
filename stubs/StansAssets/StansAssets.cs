// Stand-in for Stan's Assets: SA_Singleton, DefaultPreviewButton (a click dispatches "click" to its listeners), PreviewScreenUtil and the Android local notifications (nothing is shown).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	/// <summary>
	/// The one instance, made on a new object on first use.
	/// </summary>
	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class DefaultPreviewButton : MonoBehaviour
{
	private readonly Dictionary<string, Action> _listeners = new Dictionary<string, Action>();

	public void addEventListener(string eventName, Action handler)
	{
		Action listeners;
		_listeners.TryGetValue(eventName, out listeners);
		_listeners[eventName] = listeners + handler;
	}

	protected virtual void OnClick()
	{
		Action listeners;
		if (_listeners.TryGetValue("click", out listeners) && listeners != null)
		{
			listeners();
		}
	}

	/// <summary>
	/// The engine's message for a click released over the button.
	/// </summary>
	private void OnMouseUpAsButton()
	{
		OnClick();
	}
}

/// <summary>
/// Stan's Assets' Android local notifications: nothing is shown here; the scheduled ones are kept
/// until cancelled.
/// </summary>
public class AndroidNotificationManager
{
	private static AndroidNotificationManager _instance;
	private readonly List<string> _scheduled = new List<string>();

	public static AndroidNotificationManager instance
	{
		get { return _instance ?? (_instance = new AndroidNotificationManager()); }
	}

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		_scheduled.Add(title + ": " + message);
		return _scheduled.Count;
	}

	public void CancelAllLocalNotifications()
	{
		_scheduled.Clear();
	}
}

public static class PreviewScreenUtil
{
	/// <summary>
	/// Nothing is drawn, so an object's bounds are its position with its rect's scaled size.
	/// </summary>
	public static Rect getObjectBounds(GameObject obj)
	{
		RectTransform rect = obj.transform as RectTransform;
		Vector2 size = rect == null ? new Vector2(0, 0) : rect.sizeDelta;
		return new Rect(obj.transform.position.x, obj.transform.position.y, size.x * obj.transform.localScale.x, size.y * obj.transform.localScale.y);
	}
}
