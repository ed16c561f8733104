// Stand-in for Gurock.SmartInspect.Session: a named log channel of a SmartInspect instance. An entry is written
// only while the session is active and its level is at or above the session's Level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// Passes log entries as plain titles and text to the parent SmartInspect's Write, filtered by
    /// the session's Active flag and Level.
    /// </summary>
    public enum LogEntryType
    {
        Text,
        Object
    }

    public class Session
    {
        private readonly Dictionary<string, int> counters = new Dictionary<string, int>();

        public Session(SmartInspect parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public SmartInspect Parent { get; }

        public string Name { get; set; }

        public bool Active { get; set; } = true;

        public Level Level { get; set; } = Level.Debug;

        /// <summary>
        /// Checks only this session's Active flag and Level. SmartInspect also requires the parent
        /// to be enabled and the entry to be at or above the parent's Level.
        /// </summary>
        public bool IsOn(Level level) => Active && level >= Level;

        /// <summary>Whether entries of the default level (Message) are written.</summary>
        public bool IsOn() => IsOn(Level.Message);

        protected void Send(Level level, string title, string text = null)
        {
            if (IsOn(level)) Parent.Write(this, level, title, text);
        }

        public void LogVerbose(string title) => Send(Level.Verbose, title);
        public void LogMessage(string title) => Send(Level.Message, title);
        public void LogMessage(string title, params object[] args) => Send(Level.Message, string.Format(title, args));
        public void LogWarning(string title) => Send(Level.Warning, title);
        public void LogError(string title) => Send(Level.Error, title);

        public void LogException(string title, Exception e) => Send(Level.Error, title, e?.ToString());

        public void LogStackTrace(string title, System.Diagnostics.StackTrace stackTrace) => Send(Level.Debug, title, stackTrace?.ToString());

        public void EnterMethod(string methodName) => Send(Level.Message, "Enter: " + methodName);

        public void LeaveMethod(string methodName) => Send(Level.Message, "Leave: " + methodName);

        public void EnterThread(string threadName) => Send(Level.Message, "Enter thread: " + threadName);

        public void LeaveThread(string threadName) => Send(Level.Message, "Leave thread: " + threadName);

        public void LogString(string name, string value) => Send(Level.Message, name + " = \"" + value + "\"");

        public void LogObjectValue(string name, object value) => LogString(name, value?.ToString() ?? "null");

        public void LogString(Level level, string name, string value) => Send(level, name + " = \"" + value + "\"");

        public void LogInt(string name, int value) => Send(Level.Message, name + " = " + value);

        public void LogObject(string title, object instance) => LogObject(Level.Message, title, instance);

        public void LogObject(Level level, string title, object instance)
        {
            if (!IsOn(level)) return;
            var props = instance?.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + " = " + SafeValue(() => p.GetValue(instance, null)));
            Send(level, title, props == null ? "null" : string.Join(Environment.NewLine, props));
        }

        public void LogDictionary(Level level, string title, IDictionary dictionary)
        {
            if (!IsOn(level)) return;
            var lines = dictionary.Keys.Cast<object>().Select(k => k + " = " + dictionary[k]);
            Send(level, title, string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// The entry type argument is ignored here, unlike SmartInspect, which sends the entry with
        /// that type.
        /// </summary>
        public void LogCustomContext(string title, LogEntryType type, ViewerContext context) =>
            Send(Level.Message, title, context?.ViewerData);

        public void LogSystem() =>
            Send(Level.Message, "System information",
                $"OS = {Environment.OSVersion}{Environment.NewLine}CLR = {Environment.Version}{Environment.NewLine}Processors = {Environment.ProcessorCount}");

        public void WatchString(string name, string value) => Send(Level.Message, "Watch " + name, value);

        public void WatchInt(string name, int value) => WatchInt(Level.Message, name, value);

        public void WatchInt(Level level, string name, int value) => Send(level, "Watch " + name, value.ToString());

        public void WatchDouble(string name, double value) => Send(Level.Message, "Watch " + name, value.ToString("R"));

        public void IncCounter(string name)
        {
            int value;
            lock (counters) counters[name] = value = (counters.TryGetValue(name, out var c) ? c : 0) + 1;
            Send(Level.Message, "Counter " + name, value.ToString());
        }

        public void ClearAll()
        {
            lock (counters) counters.Clear();
            Send(Level.Control, "Clear all");
        }

        private static string SafeValue(Func<object> get)
        {
            try { return Convert.ToString(get()); }
            catch (Exception e) { return "<" + e.GetType().Name + ">"; }
        }
    }
}
