/// <summary>
/// Holds the version string and build mode as writable static fields.
/// </summary>
public class AppVersion {
    public enum DEBUG_MODE { DEV_MODE, TEST_MODE, RELEASE_MODE, MASTER_MODE, DEMO_MODE };
    public static string VERSION = "1.3.0";
    public static AppVersion.DEBUG_MODE BUILD_MODE = AppVersion.DEBUG_MODE.MASTER_MODE;
}
