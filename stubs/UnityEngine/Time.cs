// Stand-in for the engine's Time (not the real engine): game time that the host's frames advance.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time;
		internal static float s_unscaledTime;
		internal static float s_deltaTime;
		internal static float s_levelLoadTime;
		internal static int s_frameCount;
		internal const float fixedDeltaTime = 0.02f;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }

		internal static void Reset()
		{
			s_time = s_unscaledTime = s_deltaTime = s_levelLoadTime = 0f;
			s_frameCount = 0;
		}
	}
}
