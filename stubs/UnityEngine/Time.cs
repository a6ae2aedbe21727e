// Stand-in for UnityEngine.Time: real time since start, and the frame loop's time, delta and count.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		public static float realtimeSinceStartup
		{
			get { return (float)_clock.Elapsed.TotalSeconds; }
		}

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static int frameCount { get; internal set; }

		public static float timeScale { get; set; }
	}
}
