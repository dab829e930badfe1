/*
 * Gives names to a set of module codes, each stored as a numeric string in a public static field,
 * so callers can refer to a module by name instead of by its raw code. Because the codes are
 * strings, any comparison against them is a text comparison.
 */
namespace ZENMETRA.Plugin.LogoPlugins.Enums
{
    public static class TigerModules
    {
        /// <summary>
        /// These are static fields, not const or readonly, so an assignment anywhere changes the
        /// value every caller sees.
        /// </summary>
        public static string QuickDataEntry = "130";

        public static string Material = "2";

        public static string FixedAssetManagement = "18000";

        public static string Inspection = "9";

        public static string ResourceManagement = "25000";

        public static string ProductionDefinitions = "24000";

        public static string ProductionControl = "27000";

        public static string Planning = "31000";

        public static string CostAccounting = "17000";

        public static string DemandManagement = "22000";

        public static string Purchase = "3";

        public static string SalesAndDistribution = "4";

        public static string Import = "20000";

        public static string Export = "2100";

        public static string Finance = "5";

        public static string GeneralLedger = "6";

        public static string DecisionSupportSystem = "19000";

        public static string WorkflowManagement = "23060";

        public static string Administration = "1";

        public static string OtherTransactions = "10";

        public static string Applications = "15400";
    }
}
