// Stand-in for the engine's Random helpers, not the real engine.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		// 0..1, both ends included.
		public static float value { get { return s_random.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max is left out; a max below min counts down from min.
		public static int Range(int min, int max)
		{
			if (min < max) return min + s_random.Next(max - min);
			if (min > max) return min - s_random.Next(min - max);
			return min;
		}
	}
}
