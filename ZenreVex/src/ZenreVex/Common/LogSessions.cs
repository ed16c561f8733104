/*
 * Keeps a registry of named logging sessions that all write through the shared Si logger. Enable
 * sets up a pipe connection and a rotating file connection, applies the logging options once, and
 * subscribes to later option changes so that each session's Active flag follows the user's
 * settings. Fixed sessions are static fields. Per-table sessions are created on first request by
 * the GetSession overloads and GetTableSession, then cached in dictionaries keyed by table name,
 * window handle or player-and-table, all guarded by _lock. PokerMaster sessions are cached per
 * source/destination endpoint under a separate lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Common;
using Common.CompositeEvents;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.Poker;
using JalriVo;
using static Gurock.SmartInspect.SiAuto;

namespace ZenreVex.Common
{
    public class LogSessions
    {
        /// <summary>
        /// One fixed session per application area; all share Si, so the connections set in Enable
        /// apply to every one of them.
        /// </summary>
        public static SessionAdvanced Main = new SessionAdvanced(Si, "Main");
        public static SessionAdvanced Network = new SessionAdvanced(Si, "Network");
        public static SessionAdvanced Import = new SessionAdvanced(Si, "Import");
        public static SessionAdvanced AutoImport = new SessionAdvanced(Si, "AutoImport");
        public static SessionAdvanced Database = new SessionAdvanced(Si, "Database");
        public static SessionAdvanced UserActions = new SessionAdvanced(Si, "UserActions");
        public static SessionAdvanced Hud = new SessionAdvanced(Si, "Hud");
        public static SessionAdvanced Config = new SessionAdvanced(Si, "Config");
        public static SessionAdvanced Replayer = new SessionAdvanced(Si, "Replayer");
        public static SessionAdvanced RangeResearch = new SessionAdvanced(Si, "RangeResearch");
        public static SessionAdvanced Notes = new SessionAdvanced(Si, "Notes");
        public static SessionAdvanced Editor = new SessionAdvanced(Si, "Editor");
        public static SessionAdvanced FilterEditor = new SessionAdvanced(Si, "FilterEditor");
        /// <summary>
        /// The session name differs from the field name: entries appear under "Messages".
        /// </summary>
        public static SessionAdvanced SideSoftwareMessages = new SessionAdvanced(Si, "Messages");
        public static SessionAdvanced TrafficSniffer = new SessionAdvanced(Si, "TrafficSniffer");
        public static SessionAdvanced PokerMaster = new SessionAdvanced(Si, "PokerMaster");
        public static SessionAdvanced Live = new SessionAdvanced(Si, "Live");

        /// <summary>
        /// Caches of HUD sessions created on demand; ConfigLoggingHandler walks each cache's Values
        /// to toggle Active.
        /// </summary>
        static readonly Dictionary<string, SessionAdvanced> _tableNameMaskSession = new Dictionary<string, SessionAdvanced>();
        static readonly Dictionary<IntPtr, SessionAdvanced> _hwndSession = new Dictionary<IntPtr, SessionAdvanced>();
        /// <summary>
        /// A struct key compares both fields by value by default, so the same player at the same
        /// table reuses one session.
        /// </summary>
        private struct NicknameRoomTableName
        {
            public NicknameRoom _player;
            public string _tableName;
        }
        static readonly Dictionary<NicknameRoomTableName, SessionAdvanced> _nicknameRoom_tableName_session = new Dictionary<NicknameRoomTableName, SessionAdvanced>();
        /// <summary>
        /// ConfigLoggingHandler does not touch this cache, so these sessions keep the Active state
        /// they had when created.
        /// </summary>
        static readonly Dictionary<SourceDestination, SessionAdvanced> _PMSourceDestinationSession = new Dictionary<SourceDestination, SessionAdvanced>();

        /// <summary>
        /// Resolved once, at type initialization; a later change of working directory does not move
        /// the logs.
        /// </summary>
        public static string LogsDirectory = System.Environment.CurrentDirectory + @"\logs";
        /// <summary>
        /// Guards the three HUD caches for both lookups and ConfigLoggingHandler.
        /// </summary>
        static readonly object _lock = new object();

        public static void Enable()
        {
            Si.AppName = "CalsaLia";
            string dir = LogsDirectory;
            // The directory must exist before the file connection opens a file inside it.
            DirectoryHelper.CreateIfNotExists(dir);
            string path = dir + @"\logs.sil";
            // The file connection caps each file at 1000 MB and rotates weekly.
            Si.Connections = $@"pipe(), file(filename=""{path}"", maxsize=""{1000}MB"", rotate=weekly)";
            Si.Enabled = true;
            SiAuto.Main.ClearAll();
            SetupConfigLoggingHandling();
        }

        static void SetupConfigLoggingHandling()
        {
            // Applied immediately so the current options take effect, then again on every
            // SingletonChanged event.
            ConfigLoggingHandler(ConfigLogging.I);
            EventAggregator.GetEvent<SingletonChanged<ConfigLogging>>().Subscribe(ConfigLoggingHandler);
        }

        static void ConfigLoggingHandler(ConfigLogging configLogging)
        {
            // if user will change logging options I will apply new options
            lock (_lock)
            {
                // The flags come from the ConfigLogging.I singleton, not from the parameter; every
                // HUD session shares the EnableHudLogging flag.
                _tableNameMaskSession.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
                _hwndSession.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
                _nicknameRoom_tableName_session.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
            }
            // Records each new set of options as JSON in Main.
            Main.LogString("ConfigLogging", JsonHelper.Serialize(configLogging));
            AutoImport.Active = ConfigLogging.I.EnableAutoImportLogging;
            Database.Active = ConfigLogging.I.EnableDatabaseLogging;
            PokerMaster.Active = ConfigLogging.I.IsPokerMasterLoggingEnabled;
            Hud.Active = ConfigLogging.I.EnableHudLogging;
        }
        public static void OnStart()
        {
            Main.LogSystem();
            // The executable is looked up by relative name, so this resolves against the current
            // working directory.
            Main.LogString("Version", FileVersionInfo.GetVersionInfo("CalsaLia.exe").FileVersion);

            Main.LogObject("CurrentCulture", System.Threading.Thread.CurrentThread.CurrentCulture.ToString());
            Main.LogObject("CurrentUICulture", System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());


            Main.LogString("Default language", LanguageHelper.GetDefaultLanguage().ToString());
            Main.LogString("Current Language", ConfigLanguage.I.Language.ToString());
        }
        /// <summary>
        /// Returns the cached session for the key or creates one. Player nickname "p1" at table
        /// "T1" gets the name "p1,T1". Active is copied from the HUD flag at creation; later
        /// changes arrive through ConfigLoggingHandler.
        /// </summary>
        public static SessionAdvanced GetSession(NicknameRoom player, string tableName)
        {
            lock (_lock)
            {
                SessionAdvanced s;
                NicknameRoomTableName x = new NicknameRoomTableName() { _player = player, _tableName = tableName };
                if (_nicknameRoom_tableName_session.TryGetValue(x, out s))
                    return s;
                s = new SessionAdvanced(Si, player.Nickname + "," + tableName) { Active = ConfigLogging.I.EnableHudLogging };
                _nicknameRoom_tableName_session.Add(x, s);
                return s;
            }
        }
        /// <summary>
        /// Locks the dictionary itself rather than _lock. The display name leaves out the
        /// destination IP, so two keys that differ only in that IP are separate sessions with the
        /// same name.
        /// </summary>
        public static SessionAdvanced GetPokerMasterSession(PacketReceivedEventArgs e)
        {
            lock (_PMSourceDestinationSession)
            {
                var x = new SourceDestination(e.IPSource, e.Source.Port, e.IPDestination, e.Destination.Port);
                SessionAdvanced s;
                if (_PMSourceDestinationSession.TryGetValue(x, out s))
                    return s;
                _PMSourceDestinationSession.Add(x, s = new SessionAdvanced(Si, $"PM {x.IPSource }:{x.PortSource}->{x.PortDestination}"));
                return s;
            }
        }
        public static SessionAdvanced GetTableSession(IntPtr tableHwnd)
        {
            lock (_lock)
            {
                SessionAdvanced s;
                if (_hwndSession.TryGetValue(tableHwnd, out s))
                    return s;
                // The session name is the handle's numeric text.
                s = new SessionAdvanced(Si, tableHwnd.ToString()) { Active = ConfigLogging.I.EnableHudLogging };
                _hwndSession.Add(tableHwnd, s);
                return s;
            }
        }
        public static SessionAdvanced GetSession(string tableName)
        {
            lock (_lock)
            {
                SessionAdvanced s;
                // Dictionary rejects null keys, so null is mapped to a placeholder; null and that
                // literal string share one session.
                tableName = tableName ?? "Null TableNameMask";
                if (_tableNameMaskSession.TryGetValue(tableName, out s))
                    return s;
                s = new SessionAdvanced(Si, tableName) { Active = ConfigLogging.I.EnableHudLogging };
                _tableNameMaskSession.Add(tableName, s);
                return s;
            }
        }
        /// <summary>
        /// The cast throws if ses is not a SessionAdvanced. The table-name cache is tried first,
        /// and the nickname/table cache only if that removal reports failure. The handle and
        /// PokerMaster caches are not searched.
        /// </summary>
        public static void RemoveSession(Session ses)
        {
            lock (_lock)
            {
                {
                    var s = (SessionAdvanced)ses;
                    if (!_tableNameMaskSession.RemoveFirstValue(s))
                        _nicknameRoom_tableName_session.RemoveFirstValue(s);
                }
            }
        }
        
    }
}
