/*
 * Writes garbage-collection notifications and periodic memory readings to the main SmartInspect
 * log session. GCLogger reacts to full-GC callbacks from a notifier it is registered with, while
 * MemoryLogger polls a memory provider once Start has been called.
 */
using Common;
using Gurock.SmartInspect;


namespace ZenreVex.Common
{
    public class GCLogger : IGCNotifierObserver
    {
        public void OnFullGCApproach()
        {
            LogSessions.Main.LogMessage("GC.Approach");
        }

        public void OnFullGCCompleted()
        {
            // Collection counts are cumulative since process start, not per collection.
            LogSessions.Main.LogMessage(string.Format("GC.Completed: gen1 = {0}, gen2 = {1}, gen3 = {2}",
                System.GC.CollectionCount(1), System.GC.CollectionCount(2), System.GC.CollectionCount(3)));
        }
    }

    public class MemoryLogger
    {
        private System.Timers.Timer _timer;
        private readonly MemoryProvider _provider = new MemoryProvider();

        public MemoryLogger Start()
        {
            // The interval is in milliseconds: 10 * 1000 gives a reading every ten seconds.
            _timer = new System.Timers.Timer(10 * 1000);
            _timer.Elapsed += OnTimedEvent;
            _timer.Start();
            return this;
        }

        private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // The readings are recorded as watch values rather than as log messages.
            LogSessions.Main.WatchDouble("Memory used", _provider.GetUsedMemory());
            LogSessions.Main.WatchDouble("Memory available", _provider.GetAvailableMemoryMb());
        }
    }
}
