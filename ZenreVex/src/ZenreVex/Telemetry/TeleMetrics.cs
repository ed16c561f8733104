/*
 * Defines the text of metric names used as keys in telemetry metric dictionaries.
 * Telemetric.TrackEvent takes them in alternating name and value pairs. Reports group values by
 * this text, so changing a value separates new data from old data.
 */
namespace ZenreVex.Telemetry
{
    public class TeleMetrics
    {
        /// <summary>
        /// The unit is part of the key text, so values sent under this name should be in seconds.
        /// </summary>
        public static string ApplicationLoadingTimeSec = "App loading (sec)";
        public static string PlayersInDatabaseCount = "Player in db count";
        public static string FirstActivePlayerHandsCount = "First active player hands count";
        public static string SecondActivePlayerHandsCount = "Second active player hands count";
        public static string ThirdActivePlayerHandsCount = "Third active player hands count";
        public static string ReplayerCustomProfilesCount = "Replayer custom profiles count";
        public static string HandsInDatabaseTotal = "Hands in db total";
        public static string TrialDaysLeft = "Trial days left";
        public static string DaysSubscriptionLeft = "Days subscription left";
        public static string DaysWhenSubscriptionExpired = "Days subscription expired";
        public static string DaysPokerMasterSubscriptionLeft = "Days PokerMaster subscription left";
        public static string DaysPokerMasterTrialLeft = "Days PokerMaster trial left";
        public static string MaxTablesCount = "Max tables count";
        public static string MostOftenTablesCount = "Most often tables count";
        public static string MainRoom = "Main room";
        public static string HandsPerSecond = "Hands per second";
        public static string TotalHands = "Total hands";
        public static string ErrorsCount = "Errors count";
        /// <summary>
        /// Values are expected in megabytes, as the key text states.
        /// </summary>
        public static string AvailableMemoryMb = "Available memory (mb)";
        public static string UsedMemoryMb = "Used memory (mb)";
        /// <summary>
        /// Values are expected in milliseconds, as the key text states.
        /// </summary>
        public static string ConvertionFromOldTime = "Convertion from old (ms)";
    }
}
