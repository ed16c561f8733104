/*
 * Defines the text of context property names for the telemetry client.
 * Telemetric.SetContextProperty stores each value as a string under one of these keys, and it is
 * then attached to later telemetry sent by that client.
 */
namespace ZenreVex.Telemetry
{
    public class TeleProperties
    {
        /// <summary>
        /// Set in Telemetric's static constructor from the fingerprint provider, the same source
        /// used for the user id.
        /// </summary>
        public static string FingerPrint = "Finger print";
        public static string SerialKey = "Serial key";
        public static string PosgressPasswordType = "Postgress password";
        public static string HasActiveTrial = "Has active trial";
        public static string HasExpiredTrial = "Has expired trial";
        public static string HasSerialKey = "Has Serial Key";
        public static string HasActiveSubscription = "Has active subscription";
        public static string HasExpiredSubsctiption = "Has expired subscription";
        public static string NLMaxBB = "NL max bb";
        public static string LimMaxBB = "LIM max bb";
        public static string TrnyMaxBuyIn = "Tourney max buy-in";
        public static string SideTrackerAIDatabase = "Side tracker ai database";
        public static string SideTrackerDatabase = "Side tracker database";
        public static string IsImporting = "Is importing";
        /// <summary>
        /// The property value is whatever string the caller passes, so its format depends on the
        /// caller.
        /// </summary>
        public static string PgVersion = "PostgreSQL version";
        public static string UsesPokerMaster = "Uses PokerMaster";
        public static string HasActivePokerMasterSubscription = "Has Active PokerMaster subscription";
        public static string HasActivePokerMasterTrial = "Has Active PokerMaster trial";
        public static string HasExpiredPokerMasterTrial = "Has Expired PokerMaster trial";
        public static string PokerMasterSubscriptionType = "PokerMaster subscription type";
    }
}
