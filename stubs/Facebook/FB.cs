// Stand-in for the Facebook SDK: it initialises, and every sign-in or call reports that nobody is signed in.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public class FBResult
	{
		public FBResult(string text, string error)
		{
			Text = text;
			Error = error;
		}

		public string Text { get; private set; }

		public string Error { get; private set; }
	}

	public static class FB
	{
		private const string NOT_SIGNED_IN = "Nobody is signed in to Facebook in this build.";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		/// <summary>
		/// Empty: nobody is signed in.
		/// </summary>
		public static string UserId
		{
			get { return ""; }
		}

		public static string AccessToken
		{
			get { return ""; }
		}

		/// <summary>
		/// onHideUnity and authResponse are ignored and onInitComplete runs at once, inside this
		/// call; the real SDK calls onHideUnity when its dialogs cover the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			Answer(callback);
		}

		public static void Logout()
		{
		}

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
			string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
			string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
			FacebookDelegate callback = null)
		{
			Answer(callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		{
			Answer(callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
		{
			Answer(callback);
		}

		private static void Answer(FacebookDelegate callback)
		{
			if (callback != null)
			{
				callback(new FBResult("", NOT_SIGNED_IN));
			}
		}
	}
}
