using System;
using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// Log session that can write an error only the first time it happens (the "Unique" methods),
    /// so that an error repeated on every hand or every frame does not flood the log
    /// </summary>
    public class SessionAdvanced : Session
    {
        private readonly HashSet<string> _loggedKeys = new HashSet<string>();

        public SessionAdvanced(SmartInspect parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Logs the exception once per key; without a key, once per message, exception type and place it was thrown
        /// </summary>
        public void LogExceptionUnique(string message, Exception ex, object uniqueKey = null, Level level = Level.Error)
        {
            var key = uniqueKey?.ToString() ?? message + "|" + ex?.GetType().FullName + "|" + ex?.StackTrace;
            if (IsOn(level) && IsFirstTime(key))
                LogException(message, ex, level);
        }

        /// <summary>
        /// Logs the error once per key; without a key, once per message
        /// </summary>
        public void LogErrorUnqiue(string message, string uniqueKey = null, Level level = Level.Error)
        {
            if (IsOn(level) && IsFirstTime(uniqueKey ?? message))
                Send(level, message);
        }

        public void LogException(string message, Exception ex, Level level)
        {
            Send(level, message, ex?.ToString());
        }

        /// <summary>
        /// Logs the value itself (its ToString), where LogObject lists its properties
        /// </summary>
        public void LogObjectValue(string name, object value)
        {
            Send(Level.Message, name + " = " + (value?.ToString() ?? "null"));
        }

        private bool IsFirstTime(string key)
        {
            lock (_loggedKeys)
                return _loggedKeys.Add(key);
        }
    }
}
