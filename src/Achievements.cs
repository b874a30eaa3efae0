/*
 * Keeps achievement progress in a lazily created singleton that persists across scenes. A
 * dictionary maps each ACH_NAMES entry except START and COUNT to an int: a progress count, a
 * bitmask of death types, or the ACH_COMPLETE marker. Values load from SaveGame on Awake.
 * SetAchievementProgress, SetAchievementComplete and SetDeathAchievement update the dictionary,
 * then CommitAchievement saves the value, reports it to Steam through SteamUnity once complete,
 * and flushes. Each successful Steam call is followed by StoreStats, and failures are only logged.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievements : MonoBehaviour {
	/// <summary>
	/// Stored value meaning done. IsAchievementCompleted compares against it exactly, so any other
	/// value counts as in progress.
	/// </summary>
	private const int ACH_COMPLETE = 0xFFFFFF;
	public const int MAX_FREE_ORBS = 9;
	public const int MAX_FEATHER = 999;
	public const int MAX_FEATHER_UNDERWATER = 9;
	public const int MAX_LEVELS_NOJUMP = 9;
		
	/// <summary>
	/// One bit per way of dying; ALL is the OR of the five, 0x10|0x8|0x4|0x2|0x1 = 0x1F.
	/// </summary>
	public enum ACH_DEATH_TYPE
	{
		NONE		= 0x00,
		FIRE		= 0x10,
		BEAM		= 0x8,
		SQUASHED	= 0x4,
		BOULDER		= 0x2,
		SPIKES		= 0x1,
		ALL			= 0x1F
	}
	public enum ACH_NAMES
	{
		START,
		ACH_MID,
		ACH_JOT,
		ACH_HEL,
		ACH_NIF,
		ACH_MUS,
		ACH_VAN,
		ACH_SVA,
		ACH_ALF,
		ACH_ASG,
		ACH_CIR,
		ACH_QUA,
		ACH_RAC,
		ACH_DIE,
		ACH_ORB,
		ACH_FLO,
		ACH_DIP,
		ACH_VER,
		ACH_CRE,
		COUNT
	}
	private static Achievements m_instance = null;
	private Dictionary<ACH_NAMES, int> m_achievementDict;
	
	/// <summary>
	/// Creates a GameObject with this component on first use. Unity runs Awake during AddComponent,
	/// so the dictionary is loaded before the getter returns; m_instance is assigned only here.
	/// </summary>
	private static Achievements Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("SteamAchievements");
				m_instance = go.AddComponent<Achievements>();
			}
			return m_instance;
		}
	}
		
	// Use this for initialization
	public void Awake () {
		initAchievements();
		loadAchievements();
		//Persistent Achievements
		DontDestroyOnLoad(gameObject);
	}
	private void initAchievements()
	{
		m_achievementDict = new Dictionary<ACH_NAMES, int>();		
		// Starts at ACH_MID, so START and COUNT get no entry, and looking them up throws
		// KeyNotFoundException.
		for(int i = (int)ACH_NAMES.ACH_MID; i < (int)ACH_NAMES.COUNT; i++)
		{
			m_achievementDict.Add((ACH_NAMES)i, 0);
		}
	}
	private void loadAchievements()
	{
		// The keys are copied first because assigning through the indexer while enumerating the
		// dictionary's own key collection may invalidate the enumerator.
		List<ACH_NAMES> achievements = new List<ACH_NAMES>(m_achievementDict.Keys);
		foreach(ACH_NAMES achievement in achievements)
		{
			// The enum name, such as "ACH_QUA", is the save key; a missing key loads as 0, meaning
			// no progress.
			m_achievementDict[achievement] = SaveGame.GetInt(achievement.ToString("F"), 0);
		}
	}
	/// <summary>
	/// Requires a dictionary entry for achievementName. The value is written first, Steam is told
	/// only when it is complete, and SaveGame.Save runs last so the write is flushed either way.
	/// </summary>
	private void CommitAchievement(ACH_NAMES achievementName)
	{		
		SaveGame.SetInt(achievementName.ToString("F"), m_achievementDict[achievementName], noSaving : false);
		if(IsAchievementCompleted(achievementName))
		{
			Instance.SetAchievement(achievementName);
		}
		SaveGame.Save();
	}
	
	private void SetAchievement(ACH_NAMES achievementName)
	{
		bool ret = SteamUnity.SetAchievement(achievementName.ToString("F"));
		if (!ret)
		{
			Debug.LogWarning("Failed to set achievement "+ achievementName.ToString("F"));
		} else {
			ret = SteamUnity.StoreStats();
			if (!ret)
			{
				Debug.LogWarning("Failed to store stats!");
			} else {
				Debug.Log("Sucessfully stored achievement "+ achievementName.ToString("F"));
			}
		}
	}

    private void _SetStat(string stat, int value)
    {
        bool ret = SteamUnity.SetStat(stat, value);
        if (!ret)
        {
            Debug.LogWarning("Failed to set stat " + stat);
        }
        else
        {
            ret = SteamUnity.StoreStats();
            if (!ret)
            {
                Debug.LogWarning("Failed to store stats!");
            }
            else
            {
                Debug.Log("Sucessfully stored stat " + stat);
            }
        }
    }
	
	/// <summary>
	/// Steam is updated only when current is a multiple of interval, which must not be zero; with
	/// interval 5, the values 5 and 10 are reported but 7 is not. Reaching max replaces the count
	/// with ACH_COMPLETE; otherwise the count is committed as it is.
	/// </summary>
	public static void SetAchievementProgress(ACH_NAMES achievementName,  int current, int max, int interval = 1)
	{
		Instance.m_achievementDict[achievementName] = current;
		
		if(current % interval == 0)
		{
			bool ret = SteamUnity.SetAchievementProgress(achievementName.ToString("F"), (uint)current, (uint)max);
			if(!ret)
			{
				Debug.LogWarning("Failed to set achievement progress "+ achievementName.ToString("F")+ " " + current+"/"+ max);
			}
			else
			{
				ret = SteamUnity.StoreStats();
				if(!ret)
				{
					Debug.LogWarning("Failed to store stats!");
				}
				else
				{
			      	Debug.Log("Sucessfully stored achievement progress"+ achievementName.ToString("F")+" to "+ current+"/"+ max);
				}
			}
		}
		
		if(current >= max)
		{
			SetAchievementComplete(achievementName);
		}
		else
		{
			Instance.CommitAchievement(achievementName);
		}		
	}
	
	private void ClearAchievement(ACH_NAMES achievementName)
	{
		bool ret = SteamUnity.ClearAchievement(achievementName.ToString("F"));
		if (!ret)
		{
			Debug.LogWarning("Failed to clear achievement "+ achievementName.ToString("F"));
		} else {
			ret = SteamUnity.StoreStats();
			if (!ret)
			{
				Debug.LogWarning("Failed to store stats!");
			}
		}
	}
	
	public static bool IsAchievementCompleted(ACH_NAMES achievementName)
	{
		return  Instance.m_achievementDict[achievementName] == ACH_COMPLETE;
	}

	public static void ClearAchievements()
	{
		List<ACH_NAMES> keys = new List<ACH_NAMES>(Instance.m_achievementDict.Keys);
		foreach(ACH_NAMES achievement in keys)
		{
			SaveGame.DeleteKey(achievement.ToString("F"));
			Instance.m_achievementDict[achievement] = 0;
			Instance.ClearAchievement(achievement);
		}
		SaveGame.Save();
	}
	
	public static void SetAchievementComplete(ACH_NAMES achievementName)
	{
		Instance.m_achievementDict[achievementName] = ACH_COMPLETE;
		Instance.CommitAchievement(achievementName);
	}

    public static void SetStat(string key, int value)
    {
        Instance._SetStat(key, value);
    }
	
	/// <summary>
	/// ORs the death type into ACH_DIE; for example BEAM then BOULDER gives 0x8|0x2 = 0x0A. It is
	/// completed only at exactly 0x1F. After that the value is ACH_COMPLETE, so further deaths no
	/// longer equal 0x1F and only recommit it, still complete.
	/// </summary>
	public static void SetDeathAchievement(ACH_DEATH_TYPE deathType)
	{
		Debug.Log("Setting "+deathType+" \" in achievement "+ACH_NAMES.ACH_DIE+"\"");//DEBUG
		Instance.m_achievementDict[ACH_NAMES.ACH_DIE]|= (int)deathType;
		if(Instance.m_achievementDict[ACH_NAMES.ACH_DIE] == (int)ACH_DEATH_TYPE.ALL)
		{
			SetAchievementComplete(ACH_NAMES.ACH_DIE);
		}
		else
		{
			Instance.CommitAchievement(ACH_NAMES.ACH_DIE);
		}
	}

	//DEBuG
	public static void TestAllDeathAchievement()
	{		
		Achievements.SetDeathAchievement(ACH_DEATH_TYPE.BEAM);
		Debug.Log("Is \""+ACH_NAMES.ACH_DIE.ToString("F") +"\" achievement complete? "+IsAchievementCompleted(ACH_NAMES.ACH_DIE));	
		Achievements.SetDeathAchievement(ACH_DEATH_TYPE.BOULDER);
		Debug.Log("Is \""+ACH_NAMES.ACH_DIE.ToString("F") +"\" achievement complete? "+IsAchievementCompleted(ACH_NAMES.ACH_DIE));
		Achievements.SetDeathAchievement(ACH_DEATH_TYPE.FIRE);
		Debug.Log("Is \""+ACH_NAMES.ACH_DIE.ToString("F") +"\" achievement complete? "+IsAchievementCompleted(ACH_NAMES.ACH_DIE));
		Achievements.SetDeathAchievement(ACH_DEATH_TYPE.SPIKES);
		Debug.Log("Is \""+ACH_NAMES.ACH_DIE.ToString("F") +"\" achievement complete? "+IsAchievementCompleted(ACH_NAMES.ACH_DIE));
		Achievements.SetDeathAchievement(ACH_DEATH_TYPE.SQUASHED);
		Debug.Log("Is \""+ACH_NAMES.ACH_DIE.ToString("F") +"\" achievement complete? "+IsAchievementCompleted(ACH_NAMES.ACH_DIE));
	}
}
