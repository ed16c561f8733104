// Stand-in for Gurock.SmartInspect, a commercial logger that no package registry serves: only the members the
// product calls. Log entries are written as plain text lines (time, level, session, title, text) to the file
// named by the file(filename="...") protocol in Connections; the other protocols of the original are ignored.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Gurock.SmartInspect
{
    public enum Level
    {
        Debug,
        Verbose,
        Message,
        Warning,
        Error,
        Fatal,
        Control
    }

    public class SmartInspect
    {
        private readonly object writeLock = new object();
        private string connections;
        private string fileName;

        public SmartInspect(string appName)
        {
            AppName = appName;
        }

        public string AppName { get; set; }

        public bool Enabled { get; set; }

        /// <summary>Entries below this level are not written by any session.</summary>
        public Level Level { get; set; } = Level.Debug;

        public string Connections
        {
            get { return connections; }
            set
            {
                connections = value;
                var m = Regex.Match(value ?? "", @"file\s*\([^)]*filename\s*=\s*""([^""]+)""");
                fileName = m.Success ? m.Groups[1].Value : null;
            }
        }

        internal void Write(Session session, Level level, string title, string text)
        {
            if (!Enabled || level < Level || fileName == null) return;
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{level}\t{AppName}\t{session.Name}\t{title}"
                       + (text == null ? "" : "\t" + text.Replace("\r", "").Replace("\n", "\n\t"));
            lock (writeLock) File.AppendAllText(fileName, line + Environment.NewLine);
        }
    }

    public static class SiAuto
    {
        public static readonly SmartInspect Si = new SmartInspect("Auto");
        public static readonly Session Main = new Session(Si, "Main");
    }
}
