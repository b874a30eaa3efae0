/*
 * Achievement, stat and save calls go through one persistent component and are gated by an
 * initialization flag. Awake or Init runs init, which claims the static slot, keeps the object
 * across scene loads, calls Loadgame through initSteam and registers OnSavegame with SaveGame.
 * Each public static helper reads Instance first, so calling one can create the object. The helper
 * then forwards to its private counterpart only when m_steamInitialized is true, which initSteam
 * sets from the Steam client's init. Savegame and Loadgame keep savegame.dat in its remote storage.
 */
using UnityEngine;
using Steamworks;

// This MonoBehaviour acts as a proxy to triggering Steam from Unity scripts
public class SteamUnity : MonoBehaviour
{
    private static SteamUnity m_instance = null;
    private static SteamUnity Instance
    {
        get
        {
            // If no instance exists yet, AddComponent runs Awake and init on the new object, and
            // the following line then stores that same component again.
            if (m_instance == null)
            {
                GameObject go = new GameObject("Steam");
                m_instance = go.AddComponent<SteamUnity>();
            }
            return m_instance;
        }
    }

    // Allows you to know if Steam initialized successfully
    public bool SteamInitialized
    {
        get
        {
            return m_steamInitialized;
        }
    }

    private const string MESSAGE_FILE_NAME = "savegame.dat";
    private const int MAX_FILE_SIZE = 1000000;
    private bool m_steamInitialized;

    public void Awake()
    {
        init();
    }

    // If we are shutting down (game's closing), shut down Steam's API
    private void OnApplicationQuit()
    {
        shutdownSteam();
    }

    private void OnSavegame(byte[] data)
    {
        Savegame(data);
    }

    public static void Init()
    {
        // Init acts only when no instance exists. Reading Instance builds the object, whose Awake
        // has already run init, so this explicit init call stops at its guard.
        if (m_instance == null)
        {
            Instance.init();
        }
    }

    // If we haven't been initialized yet (first one in scene), we mark ourselves as persistent
    // Initialize Steam, and initialize the callbacks
    void init()
    {
        // A later copy, for example one placed in another scene, returns here and leaves the first
        // instance and its save delegate in place.
        if (m_instance != null)
        {
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
        m_steamInitialized = false;
        initSteam();
        SaveGame.SetSavegameDelegate(OnSavegame);
    }

    private void initSteam()
    {
        if (m_steamInitialized)
        {
            return;
        }
        m_steamInitialized = SteamAPI.Init();
        Loadgame();
    }

    private void shutdownSteam()
    {
        // Clearing the flag on quit makes every later helper return false without reaching the
        // private methods.
        m_steamInitialized = false;
        SteamAPI.Shutdown();
    }

    private bool _SetAchievement(string key)
    {
        return SteamUserStats.SetAchievement(key);
    }

    private bool _SetAchievementProgress(string key, uint current, uint max)
    {
        return SteamUserStats.IndicateAchievementProgress(key, current, max);
    }

    private bool _StoreStats()
    {
        return SteamUserStats.StoreStats();
    }

    private bool _ClearAchievement(string key)
    {
        return SteamUserStats.ClearAchievement(key);
    }

    // Helper for setting achievements
    public static bool SetAchievement(string key)
    {
        // The flag check comes before any forwarding, so an uninitialized state returns false
        // whatever the key.
        if (Instance.m_steamInitialized)
        {
            return Instance._SetAchievement(key);
        }

        return false;
    }

    public static bool SetAchievementProgress(string key, uint current, uint max)
    {
        if (Instance.m_steamInitialized)
        {
            return Instance._SetAchievementProgress(key, current, max);
        }

        return false;
    }
    public static bool StoreStats()
    {
        if (Instance.m_steamInitialized)
        {
            return Instance._StoreStats();
        }

        return false;
    }

    // Helper for clearing achievements
    public static bool ClearAchievement(string key)
    {
        if (Instance.m_steamInitialized)
        {
            return Instance._ClearAchievement(key);
        }

        return false;
    }

    private bool _SetStat(string key, int value)
    {
        return SteamUserStats.SetStat(key, value);
    }

    private bool _SetStat(string key, float value)
    {
        return SteamUserStats.SetStat(key, value);
    }

    // Helper to set stats
    public static bool SetStat(string key, int value)
    {
        if (Instance.m_steamInitialized)
        {
            return Instance._SetStat(key, value);
        }

        return false;
    }

    public static bool SetStat(string key, float value)
    {
        if (Instance.m_steamInitialized)
        {
            return Instance._SetStat(key, value);
        }

        return false;
    }

    /// <summary>
    /// SaveGame reaches this method through the OnSavegame delegate that init registered.
    /// </summary>
    public static void Savegame(byte[] data)
    {
        if (data.Length <= MAX_FILE_SIZE)
        {
            SteamRemoteStorage.FileWrite(MESSAGE_FILE_NAME, data, data.Length);
        }
    }

    public static void Loadgame()
    {
        byte[] data = new byte[MAX_FILE_SIZE];
        if (SteamRemoteStorage.FileRead(MESSAGE_FILE_NAME, data, MAX_FILE_SIZE) > 0)
        {
            SaveGame.Load(data);
        }
    }
}
