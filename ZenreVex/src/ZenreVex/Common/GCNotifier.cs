using System;
using System.Threading;

namespace ZenreVex.Common
{
    /// <summary>
    /// Tells its observer when a full garbage collection approaches and when it is done, from a background thread,
    /// until it is disposed. The runtime gives these notices only when concurrent garbage collection is off; else the
    /// observer hears nothing.
    /// </summary>
    public class GCNotifier : IDisposable
    {
        private readonly IGCNotifierObserver _observer;
        private readonly bool _isRegistered;
        private volatile bool _isDisposed;

        /// <param name="observer">told of each full collection</param>
        /// <param name="threshold">how early (1-99, the larger the earlier) the approach of a full collection is told</param>
        public GCNotifier(IGCNotifierObserver observer, int threshold)
        {
            _observer = observer;
            try
            {
                // The same threshold is used for the approach and the completion notices. Out of
                // 1-99 it throws ArgumentOutOfRangeException, which is not caught here.
                GC.RegisterForFullGCNotification(threshold, threshold);
            }
            catch (InvalidOperationException)
            {
                // concurrent garbage collection is on: the runtime gives no notices
                return;
            }
            _isRegistered = true;
            // Background, so the thread blocked in its waits does not keep the process alive.
            new Thread(WaitForFullGC) { IsBackground = true, Name = "GCNotifier" }.Start();
        }

        private void WaitForFullGC()
        {
            // _isDisposed is volatile so that this thread sees the write made by Dispose.
            while (!_isDisposed)
            {
                GCNotificationStatus status = GC.WaitForFullGCApproach();
                // After Dispose cancels the registration the wait returns Canceled, and the loop
                // ends.
                if (status != GCNotificationStatus.Succeeded)
                    break;
                _observer.OnFullGCApproach();

                status = GC.WaitForFullGCComplete();
                if (status != GCNotificationStatus.Succeeded)
                    break;
                _observer.OnFullGCCompleted();
            }
        }

        public void Dispose()
        {
            // Repeat calls do nothing.
            if (_isDisposed)
                return;
            _isDisposed = true;
            if (_isRegistered)
                GC.CancelFullGCNotification();
        }
    }
}
