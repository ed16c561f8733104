using System;
using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// A SmartInspect log session that can log a recurring error or exception once only (the first time its
    /// title, or key, is seen), so that a fault repeated for every hand does not flood the log.
    /// </summary>
    public class SessionAdvanced : Session
    {
        private readonly HashSet<string> loggedKeys = new HashSet<string>();

        public SessionAdvanced(SmartInspect parent, string name) : base(parent, name)
        {
        }

        /// <summary>Logs the exception (at the level given) unless one was already logged under this key, or,
        /// when no key, one of the same type under this message.</summary>
        public void LogExceptionUnique(string message, Exception ex, object key = null, Level level = Level.Error)
        {
            if (FirstTime(key?.ToString() ?? message + "|" + ex?.GetType().FullName + "|" + ex?.Message))
                LogException(message, ex, level);
        }

        /// <summary>Logs the exception at the level given.</summary>
        public void LogException(string title, Exception exception, Level level)
        {
            Send(level, title, exception?.ToString());
        }

        /// <summary>Logs the error (at the level given) unless one was already logged under this key (the title when no key).</summary>
        public void LogErrorUnqiue(string title, string key = null, Level level = Level.Error)
        {
            if (FirstTime(key ?? title))
                Send(level, title);
        }

        private bool FirstTime(string key)
        {
            lock (loggedKeys) return loggedKeys.Add(key ?? string.Empty);
        }
    }

    /// <summary>The general log of the lower library.</summary>
    public static class Logger
    {
        public static readonly SessionAdvanced Main = new SessionAdvanced(SiAuto.Si, "Main");
    }
}
