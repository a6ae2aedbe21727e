using System;
using System.Collections;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Runs a game routine on the stand-in's frame loop, as the game's own callers start it.
	/// </summary>
	internal static class Routines
	{
		public static IEnumerator Then(IEnumerator routine, Action after)
		{
			yield return routine;
			after();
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
