/*
 * Wraps one shared Application Insights client for the whole process. The static constructor runs
 * on first use of the class. It fills the client context with a new session id, the machine
 * fingerprint as user id, the app version, the UI language, the OS and the screen size. It also
 * subscribes to the closing and manual import events. The public helpers return the client so
 * calls can be chained. TrackEventOnce skips names already recorded in a static set.
 */
using ZenreVex.Hud;
using ZenreVex.Import;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using static Common.Workflow;
using Microsoft.ApplicationInsights.DataContracts;
using Common.CompositeEvents;

namespace ZenreVex.Telemetry
{
    public class Telemetric
    {
        public static TelemetryClient Main = new TelemetryClient();

        /// <summary>
        /// This set is never cleared, so each name passed to TrackEventOnce is sent at most once
        /// per process run.
        /// </summary>
        public static HashSet<string> TrackedOneTimeEvents = new HashSet<string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Telemetric()
        {
            Main.InstrumentationKey = "INSTRUMENTATION_KEY_PLACEHOLDER";
            // A new GUID on each start means every run counts as a separate session.
            Main.Context.Session.Id = Guid.NewGuid().ToString();
            Main.Context.User.Id = new FingerPrintProvider().GetFingerPrint();
            Main.Context.User.AccountId = Main.Context.User.Id;
            Main.Context.Component.Version = VersionProvider.VersionString.ToString();
            Main.Context.Device.Language = System.Globalization.CultureInfo.InstalledUICulture.Name;

            Main.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
            // For example, a 1920 by 1080 primary screen gives "1920x1080".
            Main.Context.Device.ScreenResolution = $"{SystemParameters.PrimaryScreenWidth}x{SystemParameters.PrimaryScreenHeight}";
            SetContextProperty(TeleProperties.FingerPrint, new FingerPrintProvider().GetFingerPrint());
            EventAggregator.GetEvent<ApplicationClosing>().Subscribe(x =>
            {
                Main.TrackEvent(TeleEvents.ApplicationClosing, HudTelemetry.GetProperties());
                // Flushing sends buffered items before the application exits.
                Main.Flush();
            });

            EventAggregator.GetEvent<ManualImportStarted>().Subscribe(x =>
            {
                Main.TrackEvent(TeleEvents.ImportStarted);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TelemetryClient SetContextProperty(string property, object value)
        {
            // The value must not be null because ToString is called on it. A repeated key
            // overwrites the earlier value.
            Main.Context.Properties[property] = value.ToString();
            return Main;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TelemetryClient TrackEvent(string eventName, params object[] metrics)
        {
            Main.TrackEvent(eventName, metrics: ConvertObjectsToDictionary(metrics));
            return Main;
        }

        /// <summary>
        /// Track event once per app session.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TrackEventOnce(string eventName, Dictionary<string, string> properties = null, Dictionary<string, double> metrics = null)
        {
            // The name is recorded before sending, so the event is not retried later even if
            // sending fails.
            if (TrackedOneTimeEvents.Contains(eventName))
                return;

            TrackedOneTimeEvents.Add(eventName);
            Main.TrackEvent(eventName, properties, metrics);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, double> ConvertObjectsToDictionary(object[] objects)
        {
            // With no pairs, null is passed and the event is sent without metrics.
            if (objects == null || objects.Length == 0)
                return null;

            Dictionary<string, double> metrics = new Dictionary<string, double>();

            // Items are read as pairs: a name, then its value. For example, ("Hands per second",
            // 12.5) gives one entry of 12.5. The array must have an even length and string names.
            // A duplicate name makes Add throw. Values convert with invariant culture, so "1.5"
            // parses the same on every locale.
            for (int i = 0; i < objects.Length; i += 2)
                metrics.Add((string)objects[i], Convert.ToDouble(objects[i + 1], System.Globalization.CultureInfo.InvariantCulture));

            return metrics;
        }
    }
}
