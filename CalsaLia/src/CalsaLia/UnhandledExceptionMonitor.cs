using System;

namespace CalsaLia
{
    /// <summary>
    /// Tells of the exceptions that no code caught on any thread of the program (the dispatcher's own are told by
    /// Dispatcher.UnhandledException).
    /// </summary>
    public static class UnhandledExceptionMonitor
    {
        public static event Action<Exception> UnhandledException;

        /// <summary>
        /// Runs on first use of the type, so subscribing to the event also hooks the AppDomain.
        /// </summary>
        static UnhandledExceptionMonitor()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A thrown object that is not an Exception is wrapped, so subscribers always get an
            // Exception.
            var exception = e.ExceptionObject as Exception
                            ?? new Exception("Unhandled non-exception object: " + e.ExceptionObject);
            UnhandledException?.Invoke(exception);
        }
    }
}
