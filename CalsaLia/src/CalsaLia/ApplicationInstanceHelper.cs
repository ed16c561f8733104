using System;
using System.Threading;

namespace CalsaLia
{
    /// <summary>
    /// Keeps the program to one instance a user session, through a named mutex held while the program runs.
    /// </summary>
    public static class ApplicationInstanceHelper
    {
        private const string MutexName = "CalsaLia.SingleInstance";

        private static Mutex _instanceMutex;

        /// <summary>
        /// True when another instance holds the program's mutex and does not let it go within the time given (a program
        /// restarting after an update may still be closing); otherwise this instance takes the mutex and keeps it.
        /// </summary>
        public static bool IsAnotherInstanceExisted(int millisecondsTimeout)
        {
            // A later call from this process, once it holds the mutex, finds no other instance.
            if (_instanceMutex != null)
            {
                return false;
            }
            // Not owned on creation, so ownership comes only through WaitOne and its timeout
            // applies.
            var mutex = new Mutex(false, MutexName);
            bool isTaken;
            try
            {
                isTaken = mutex.WaitOne(millisecondsTimeout);
            }
            catch (AbandonedMutexException)
            {
                // the other instance ended without letting the mutex go: it is ours now
                isTaken = true;
            }
            if (!isTaken)
            {
                mutex.Dispose();
                return true;
            }
            // Kept in a static field for the whole run; while held, other instances wait and are
            // refused.
            _instanceMutex = mutex;
            return false;
        }
    }
}
