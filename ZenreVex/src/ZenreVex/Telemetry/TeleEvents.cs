/*
 * Defines the text of telemetry event names, which is passed as the event name to the telemetry
 * client. Reports group events by this text, so changing a value separates new data from data sent
 * under the old text. The fields are static but not readonly, so they can be reassigned at run
 * time.
 */
using System;

namespace ZenreVex.Telemetry
{
    public class TeleEvents
    {
        public static string ApplicationStarted = "Application started";
        public static string MainWindowLoaded = "Main window loaded";
        public static string ConnectionToDbFailedOnStartUp = "Connection to db failed on startup";
        public static string StartupDbDialogFailed = "Database dialog failed on startup";
        public static string LoadingShutdownTimerElapsed = "Loading shut down timer elapsed";
        /// <summary>
        /// Telemetric sends this from its application-closing handler with HUD properties, then
        /// flushes the client.
        /// </summary>
        public static string ApplicationClosing = "Application closing";
        public static string HudShown = "Hud shown";
        public static string EditorOpened = "Editor opened";
        public static string FilterEditorOpened = "Filter editor opened";
        public static string CustomFilterTested = "Custom filter tested";
        public static string CustomFilterShownInEditorPreview = "Custom filter shown in editors preview";
        public static string ImportFromSideDatabaseStarted = "Import from side database started";
        /// <summary>
        /// Telemetric tracks this whenever a manual import started event is published.
        /// </summary>
        public static string ImportStarted = "Import started";
        public static string LightImportCompleted = "Light import completed";
        public static string LightImportStopped = "Light import stopped";
        public static string BuildStatsCompleted = "Build stats completed";
        public static string BuildStatsStopped = "Build stats stopped";
        public static string MemoryLimitReahed = "Memory limit reached";
        public static string RunNotFromAdmin = "Run not from admin";

    }
}
