/*
 * Release version strings. VERSION joins the major, counter and country parts with hyphens, giving
 * 010-0066-001.
 */
namespace lannelio {
    public class Version
    {
        public static readonly string MAJOR   = "010";
        public static readonly string COUNTER = "0066";
        public static readonly string COUNTRY = "001";

        public static readonly string  VERSION = MAJOR + "-" + COUNTER + "-" + COUNTRY;
        public static string MB_VERSION = "2.16.009";
    }
}
