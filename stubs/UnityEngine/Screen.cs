// Stand-in for the engine's Screen, SystemInfo and QualitySettings (not the real engine): plain state.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		internal static int s_width;
		internal static int s_height;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;
		public static bool lockCursor;
		public static bool showCursor;
		public static bool fullScreen;

		static Screen() { Reset(); }
		internal static void Reset()
		{
			s_width = 1280;
			s_height = 720;
			showCursor = true;
			lockCursor = false;
			fullScreen = false;
		}

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			get
			{
				// This is a fixed pair of modes; Unity lists the modes the display supports.
				return new Resolution[] {
					new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
			}
		}
		public static void SetResolution(int width, int height, bool full)
		{
			s_width = width;
			s_height = height;
			fullScreen = full;
		}
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return System.Environment.MachineName; } }
		/// <summary>
		/// These are fixed values; Unity reports the real device model, device type and graphics
		/// card.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string graphicsDeviceName { get { return "None"; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
