namespace lannelio {
    /// <summary>
    /// Build switches beside Version. This port is a development build: cheat panels stay
    /// available and the version tag ends in "d". The lobby still compares Version.MB_VERSION
    /// with the version the download server publishes.
    /// </summary>
    public class VersionEx
    {
        public static bool IS_RELEASE_VERSION = false;
        public static bool IS_CHECK_VERSION = true;
    }
}
