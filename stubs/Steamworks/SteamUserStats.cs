// Stand-in for the Steam client API, not the real thing: achievements and stats kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private static HashSet<string> m_achieved = new HashSet<string>();
		private static Dictionary<string, object> m_stats = new Dictionary<string, object>();

		public static bool SetAchievement(string pchName)
		{
			m_achieved.Add(pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			m_achieved.Remove(pchName);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = m_achieved.Contains(pchName);
			return true;
		}

		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			m_stats[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			m_stats[pchName] = fData;
			return true;
		}

		/// <summary>
		/// Stores nothing and always reports success, while the real call sends the changed stats
		/// and achievements to the Steam servers.
		/// </summary>
		public static bool StoreStats()
		{
			return true;
		}

		internal static void Clear()
		{
			m_achieved.Clear();
			m_stats.Clear();
		}
	}
}
