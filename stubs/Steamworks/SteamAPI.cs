// Stand-in for the Steam client API, not the real thing: init always succeeds.
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool Init()
		{
			return true;
		}

		// The client's in-memory achievements and stats go with it, as when the program ends
		public static void Shutdown()
		{
			SteamUserStats.Clear();
		}
	}
}
