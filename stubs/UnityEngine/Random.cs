// Stand-in for UnityEngine.Random: uniform values from System.Random; the int range leaves out max.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		public static int Range(int min, int max)
		{
			return min < max ? _random.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return (float)(min + ((double)max - min) * _random.NextDouble());
		}
	}
}
