/// <summary>
/// Holds the version string and build mode as writable static fields.
/// </summary>
public class AppVersion {
    // debug values low, shipped values high: the gates compare BUILD_MODE with <= and >=
    public enum DEBUG_MODE { Debug, DEBUG = Debug, Research, REVIEW_DEBUG, LEVEL_TEST, Cheater, DEBUG_MODE_OFF, NONE, GALDAVIO_MAC, GALDAVIO_PC,
        DEV_MODE, TEST_MODE, RELEASE_MODE, RELEASE = RELEASE_MODE, ABT_SHIPPING = RELEASE_MODE, MASTER_MODE, DEMO_MODE, DEMO = DEMO_MODE };
    public static class BuildMode { public const DEBUG_MODE Cheater = DEBUG_MODE.Cheater; }
    public static class APP_BUILD_TYPE { public const DEBUG_MODE ABT_SHIPPING = DEBUG_MODE.ABT_SHIPPING; }
    public static string VERSION = "1.3.0";
    public static AppVersion.DEBUG_MODE BUILD_MODE = AppVersion.DEBUG_MODE.MASTER_MODE;
}
