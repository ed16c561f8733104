/*
 * Runs the application's startup sequence and reports progress through an ILoadStatusObserver.
 * LoadAsync prepares the local database, initializes the modules, opens an encrypted channel to
 * the server, checks the client version and then loads license and trial data into static
 * providers, recording telemetry along the way. It returns false when the client version is
 * unsupported or a required update is downloaded, so the caller should not continue startup.
 * ComponentLoad is a shorter path that only brings up the bundled database server and the modules,
 * with no server handshake.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using ClientServerCommon;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.Providers;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.Telemetry;
using Microsoft.ApplicationInsights;

namespace ZenreVex
{
    public class Loader
    {
        /// <summary>
        /// Started at the beginning of LoadAsync and never stopped here, so elapsed time measured
        /// through it covers the whole load and anything after it.
        /// </summary>
        public static Stopwatch LoadingClock;

        /// <summary>
        ///  Load application and requests connection info
        /// </summary>
        /// <returns>true, if application is loaded succesfuly</returns>
        public static async Task<bool> LoadAsync(ILoadStatusObserver observer)
        {
            Loader.LoadingClock = Stopwatch.StartNew();
            LogSessions.Enable();
            LogSessions.OnStart();

            #region WindowsRolesHelper
            // The administrator check runs before any database or network work, and a failed check
            // is tracked as a telemetry event before ShutDown is called.
            if (!WindowsRolesHelper.IsAdministrator())
            {
                MessageBox.Show("Please, start application from Administrator. (Right click on calsalia's icon -> Run as Administrator)");
                Telemetric.Main.TrackEvent(TeleEvents.RunNotFromAdmin);
                ApplicationHelper.ShutDown();
            }
            #endregion

            UpdateFirstRunner.Run(new Update3_1_17());
            observer.OnStatusChanged(@"Connecting to database...");

            // Both configurations are written to the log as JSON before the database is touched,
            // so the settings in use are recorded even if database loading fails.
            LogSessions.Config.LogString("ConfigDbServer", JsonHelper.Serialize(ConfigDbServer.I));
            LogSessions.Config.LogString("ConfigGameTypes", JsonHelper.Serialize(ConfigGameTypes.I));

            await DatabaseLoader.LoadAsync(observer);

            // Database housekeeping runs only for the default server; with a custom server the
            // existing database is left as it is.
            if (!ConfigDbServer.I.IsUsingCustomServer)
            {
                // The task yields true only when the database exists but DatabaseService does not
                // report it as built. Such a database is dropped, so the next call creates a fresh
                // one instead of keeping a half-built schema.
                Task<bool> isDatabaseExist = Task<bool>.Factory.StartNew( () => PgDatabaseHelper.DatabaseExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection) && !DatabaseService.IsBuilt(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName));
                if (await isDatabaseExist)
                    PgDatabaseHelper.DropDatabase(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName);
                await DatabaseLoader.CreateDatabaseIfNotExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection, observer);
            }

            // Set after any drop or recreate and before the schema update and the version query
            // that follow.
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            await Task.Factory.StartNew(() => DatabaseService.UpdateDatabase());

            string dbVersion = PgDatabaseHelper.GetVersion();
            LogSessions.Database.LogString("PostgreSQL version", dbVersion);
            Telemetric.SetContextProperty(TeleProperties.PgVersion, dbVersion);

            observer.OnStatusChanged(@"Loading application...");
            // The module is initialized on a worker task, so the awaiting caller is not blocked
            // while it loads.
            await Task.Factory.StartNew(() => new ZenreVexModule().Initialize(null));
            UpdateFirstRunner.Run(new Update3_2_1_177());

            ZenreVexModule.OverrideMetadata();
            // The observer is put in the lost-connection state before the key exchange and
            // returned to reconnected only after RequestKeyUntilConnectedAsync completes. While
            // that call keeps retrying, the status shows the connection as lost.
            observer.OnConnectionLost();
            EncryptedMessageSender encryptedMessageSender = Workflow.Get<EncryptedMessageSender>();
            Workflow.RegisterInstance<EncryptedMessageSender>(encryptedMessageSender);
            await encryptedMessageSender.RequestKeyUntilConnectedAsync(observer);
            observer.OnReconnected();

            LogSessions.Main.LogMessage("Connected to server");
            VersionInfo version = await encryptedMessageSender.RequestUntilConnectedAsync<VersionInfo>(
                new VersionInfoRequest { CurrentClientVersion = VersionProvider.VersionString.ToString() }, observer);

            // For an unsupported client, the message stays visible for 3000 ms before the load
            // reports failure.
            if (version.IsUnsupported)
            {
                observer.OnStatusChanged(MainWindow.UnsupportedVersion);
                await Task.Delay(3000);
                return false;
            }

            // A required update is downloaded only when the server's current version differs from
            // this client's version string, and the load then returns false instead of continuing.
            if (version.IsRequired && version.CurrentVersion != VersionProvider.VersionString.ToString())
            {
                observer.OnStatusChanged(MainWindow.DownloadingRequiredUpdate);
                await UpdateHelper.DownloadAndUpdate(new DownloadProgressObserver());
                return false;
            }

            // The version info is stored only after both version checks have passed.
            VersionProvider.VersionInfo = version;
            ExternalUrlProvider.ReadLinksFromVersionInfo(version);

            // With a serial key the license answer is requested. Without one the trial answer is
            // requested instead. Either way, the sender's Decryptor is stored so the encrypted
            // answers can be read later.
            if (SerialKeyProvider.SerialKey.HasValue)
            {
                Telemetric.SetContextProperty(TeleProperties.HasSerialKey, true);
                LicenseProvider.LicenseInfoAnswer = await encryptedMessageSender.RequestUntilConnectedAsync<LicenseInfoAnswer>(new LicenseInfoRequest(), observer);
                LicenseProvider.Decryptor = encryptedMessageSender.Decryptor;

                if (LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).IsActive)
                {
                    Telemetric.SetContextProperty(TeleProperties.HasActiveSubscription, true);
                    // For example, a subscription ending ten days from now gives a TotalDays of
                    // about 10.
                    TimeSpan daysLeft = LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).DateEnds - DateTime.Now;
                    Telemetric.Main.TrackMetric(TeleMetrics.DaysSubscriptionLeft, daysLeft.TotalDays);
                }
                else
                {
                    Telemetric.SetContextProperty(TeleProperties.HasExpiredSubsctiption, true);
                    // The days since expiry are tracked under the same metric as the active case,
                    // as a positive number. A subscription that ended three days ago reports about
                    // 3.
                    TimeSpan daysExpired = DateTime.Now - LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).DateEnds;
                    Telemetric.Main.TrackMetric(TeleMetrics.DaysSubscriptionLeft, daysExpired.TotalDays);
                }

                // These profile removals happen only on the serial-key path, after the
                // subscription data is available.
                ModelModule.RemoveHighlyLockedMultiEntities<HudProfile>();
                ModelModule.RemoveHighlyLockedMultiEntities<PopupProfile>();

                Telemetric.SetContextProperty(TeleProperties.NLMaxBB, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).NlCashMaxBb);
                Telemetric.SetContextProperty(TeleProperties.LimMaxBB, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).LimCashMaxBb);
                Telemetric.SetContextProperty(TeleProperties.TrnyMaxBuyIn, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).MaxBuyinInCents);
            }
            else
            {
                Telemetric.SetContextProperty(TeleProperties.HasSerialKey, false);
                LicenseProvider.TrialInfoAnswer = await encryptedMessageSender.RequestUntilConnectedAsync<TrialInfoAnswer>(new TrialInfoRequest(), observer);
                LicenseProvider.Decryptor = encryptedMessageSender.Decryptor;
                Telemetric.SetContextProperty(TeleProperties.HasActiveTrial, LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
                Telemetric.SetContextProperty(TeleProperties.HasExpiredTrial, !LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
                Telemetric.Main.TrackMetric(TeleMetrics.TrialDaysLeft, LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).DaysLeft);
            }

            // The extra license answer is stored in its provider before the null check, so the
            // provider holds null when the server returns none.
            PokerMasterLicenseAnswer pokerMasterLicense = await encryptedMessageSender.RequestUntilConnectedAsync<PokerMasterLicenseAnswer>(new PokerMasterLicenseRequest(), observer);
            PokerMasterLicenseProvider.PokerMasterLicenseAnswer = pokerMasterLicense;
            if (pokerMasterLicense != null)
            {
                pokerMasterLicense.Log(LogSessions.PokerMaster, LicenseProvider.Decryptor);
                Telemetric.SetContextProperty(TeleProperties.HasActivePokerMasterTrial, pokerMasterLicense.TrialInfo(LicenseProvider.Decryptor)?.IsActive);
                PokerMasterTrialInfo pokerMasterTrial = pokerMasterLicense.TrialInfo(LicenseProvider.Decryptor);
                // Kept null when there is no trial info, so telemetry records "unknown" rather
                // than "expired". The days metric on the next line falls back to 0 in that case.
                bool? hasExpiredPokerMasterTrial = pokerMasterTrial == null ? null : !pokerMasterTrial.IsActive;
                Telemetric.SetContextProperty(TeleProperties.HasExpiredPokerMasterTrial, hasExpiredPokerMasterTrial);
                Telemetric.Main.TrackMetric(TeleMetrics.DaysPokerMasterTrialLeft, pokerMasterLicense.TrialInfo(LicenseProvider.Decryptor)?.DaysLeft ?? 0d);

                PokerMasterSubscriptionInfo pokerMasterSubscription = pokerMasterLicense.PokerMasterSubscriptionInfo(LicenseProvider.Decryptor);
                if (pokerMasterSubscription != null)
                {
                    Telemetric.SetContextProperty(TeleProperties.HasActivePokerMasterSubscription, pokerMasterSubscription.IsActive);
                    // The subscription type is reported as either HYPER or STANDARD, depending on
                    // IsHyper.
                    Telemetric.SetContextProperty(TeleProperties.PokerMasterSubscriptionType, pokerMasterSubscription.IsHyper ? "HYPER" : "STANDARD");
                    Telemetric.Main.TrackMetric(TeleMetrics.DaysPokerMasterSubscriptionLeft, pokerMasterSubscription.DaysLeft);
                }
            }
            else
            {
                LogSessions.PokerMaster.LogMessage("PokerMaster license is NULL");
            }

            // The live module is initialized last, once the version and license providers have
            // been filled.
            await Task.Run(() => new ZenreVex.Live.LiveModule().Initialize());

            return true;
        }

        /// <summary>
        /// This path skips the administrator check, the database drop and update, and all server
        /// requests. It starts the bundled database server on the configured data directory and
        /// port only when IsServerActive reports it inactive, then loads proto metadata before the
        /// module is initialized.
        /// </summary>
        public static void ComponentLoad()
        {
            LogSessions.Enable();
            LogSessions.OnStart();

            new global::Common.CommonModule().Initialize();
            if (!PgBundledServerHelper.IsServerActive(ConfigDbServer.I.DataDirectory, LogSessions.Database))
                PgBundledServerHelper.StartServer(ConfigDbServer.I.DataDirectory, ConfigDbServer.I.BundledServerConnection.Port, null);

            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            ModelModule.LoadProtoMetadata();

            new ZenreVexModule().Initialize(null);
            ZenreVexModule.OverrideMetadata();
        }
    }
}
