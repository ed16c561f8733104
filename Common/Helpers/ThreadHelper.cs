using System.Threading;

namespace Common
{
    public static class ThreadHelper
    {
        /// <summary>Whether the current thread is a single-threaded apartment (the UI's thread).</summary>
        public static bool IsSTAThread()
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA;
        }
    }
}
