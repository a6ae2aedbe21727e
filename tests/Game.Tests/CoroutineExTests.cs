/*
 * Checks the order in which CoroutineEx runs routines, using the log each step writes to: one
 * routine after another, routines side by side, and a routine yielded from inside another. Each
 * test runs frames until the log is long enough, then compares the whole log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CoroutineExTests
	{
		private readonly List<string> _log = new List<string>();

		private IEnumerator Steps(string name, int count)
		{
			for (int i = 1; i <= count; i++)
			{
				_log.Add(name + i);
				yield return null;
			}
		}

		private IEnumerator Caller()
		{
			_log.Add("caller");
			yield return Steps("inner", 2);
			_log.Add("after");
		}

		[Fact]
		public void SerialRoutinesRunInOrder()
		{
			CoroutineEx.StartSerialRoutines(Steps("a", 2), Steps("b", 2));

			Assert.True(FrameLoop.RunUntil(() => _log.Count == 4, 5));

			Assert.Equal(new[] { "a1", "a2", "b1", "b2" }, _log);
		}

		[Fact]
		public void ParallelRoutinesRunTogether()
		{
			CoroutineEx.StartParallelRoutines(Steps("a", 2), Steps("b", 3));

			Assert.True(FrameLoop.RunUntil(() => _log.Count == 5, 5));

			// The two routines take turns, a before b each time; once a's two steps are done, only
			// b's third is left.
			Assert.Equal(new[] { "a1", "b1", "a2", "b2", "b3" }, _log);
		}

		[Fact]
		public void ANestedRoutineFinishesBeforeItsCallerGoesOn()
		{
			CoroutineEx.StartCoroutine(Caller());

			Assert.True(FrameLoop.RunUntil(() => _log.Contains("after"), 5));

			Assert.Equal(new[] { "caller", "inner1", "inner2", "after" }, _log);
		}
	}
}
