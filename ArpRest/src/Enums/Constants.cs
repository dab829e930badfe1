/*
 * Shared defaults: "0" for firm and ref ids, and the REST version strings GetRestServiceVersion
 * returns.
 */
namespace ArpRest.LogoApp.Enums
{
    public  static class Constants {
        public const string DefaultEmptyFirmNo = "0";
        public const string DefaultEmptyRefId = "0";
        public static string TigerRestServiceFinalVersion = "v1";
        public static string NetOpenXRestServiceFinalVersion = "v2";
    }
}
