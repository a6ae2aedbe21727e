/*
 * Checks that timers removed before any frame, by callback or by owner, never fire while an
 * untouched timer keeps ticking.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TimerExTests
	{
		[Fact]
		public void ATimerRemovedBeforeItsFirstFrameNeverFiresByItsCallbackOrItsOwner()
		{
			int removed = 0, kept = 0;
			object owner = new object();
			Action<float> tick = x => removed++;
			Action<float> keep = x => kept++;
			TimerEx.OnTimer(0.001f, tick);
			TimerEx.OnFixedTimer(owner, 0.001f, x => removed++);
			TimerEx.OnTimer(0.001f, keep);

			TimerEx.RemoveTimer(tick);
			TimerEx.RemoveTimer(owner);
			// Several ticks of the kept timer prove frames ran in which removed timers could have
			// fired.
			Assert.True(FrameLoop.RunUntil(() => kept > 2, 5));
			TimerEx.RemoveTimer(keep);

			Assert.Equal(0, removed);
		}
	}
}
