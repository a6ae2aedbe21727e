using System;
using System.Collections;
using System.Reflection;
using Engine.Utility;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Runs a game routine on the stand-in's frame loop, as the game's own callers start it; and
	/// the tables and objects the test classes build alike.
	/// </summary>
	internal static class Routines
	{
		public static IEnumerator Then(IEnumerator routine, Action after)
		{
			yield return routine;
			after();
		}

		/// <summary>
		/// A routine that ends when what the game hands back to wait on (a coroutine, say) has.
		/// </summary>
		public static IEnumerator Wait(object wait)
		{
			yield return wait;
		}

		/// <summary>
		/// Runs frames until the routine has ended, five seconds at the most.
		/// </summary>
		public static void Run(IEnumerator routine)
		{
			bool done = false;
			CoroutineEx.StartCoroutine(Then(routine, () => done = true));
			Assert.True(FrameLoop.RunUntil(() => done, 5));
		}

		/// <summary>
		/// Runs frames until the condition holds, five seconds at the most.
		/// </summary>
		public static void Settle(Func<bool> until)
		{
			Assert.True(FrameLoop.RunUntil(until, 5));
		}

		/// <summary>
		/// A table's rows keyed by id, from JSON written with single quotes.
		/// </summary>
		public static Json Rows(string json)
		{
			return Json.Parse(json.Replace('\'', '"'));
		}

		/// <summary>
		/// A new object under the parent, with the components given.
		/// </summary>
		public static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			GameObject child = new GameObject(name, components);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>
		/// The game's root object as the first scene holds it, its fields set and the billing it
		/// starts forgotten; it stays off until the caller wakes it.
		/// </summary>
		public static MainControl MainControlOn(GameObject root)
		{
			ForgetPayments();
			root.SetActive(false);
			GoogleAnalyticsV3 analytics = root.AddComponent<GoogleAnalyticsV3>();
			MainControl main = root.AddComponent<MainControl>();
			main.GoogleAnalytics = analytics;
			main.FPS = Child(root, "FPS");
			main.LoadPage = Child(root, "LoadPage").AddComponent<CanvasGroup>();
			main.LoadBall = Child(main.LoadPage.gameObject, "LoadBall");
			main.LoadProgress = Child(main.LoadPage.gameObject, "LoadProgress").AddComponent<Text>();
			return main;
		}

		/// <summary>
		/// The game starts its billing once; a test that starts it again first takes the earlier
		/// payments off the billing events, so that only the new one answers them.
		/// </summary>
		public static void ForgetPayments()
		{
			foreach (FieldInfo field in typeof(GoogleIABManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			{
				field.SetValue(null, null);
			}
		}
	}
}
