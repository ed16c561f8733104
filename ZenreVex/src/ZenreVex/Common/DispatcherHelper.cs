/*
 * Routes actions to the application's UI dispatcher, which is captured once when the class is
 * first used. Invoke queues the action asynchronously and drops it when there is no dispatcher.
 * InvokeIfNotSTA runs the action inline when the caller is already on the dispatcher thread or
 * when no dispatcher exists, and queues it otherwise. IsMainThread compares the current thread
 * with the dispatcher's thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ZenreVex.Common
{
    public class DispatcherHelper
    {
        public static Dispatcher Dispatcher;

        static DispatcherHelper()
        {
            // Null when no WPF Application is running; each method below checks for this before
            // touching the dispatcher.
            Dispatcher = Application.Current?.Dispatcher;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DispatcherOperation Invoke(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            if (Dispatcher == null)
            {
                return null;
            }

            return Dispatcher.BeginInvoke(priority, action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DispatcherOperation InvokeIfNotSTA(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            if (Dispatcher == null)
            {
                action();
                return null;
            }

            var currentThread = Dispatcher?.Thread ?? null;
            if (currentThread != Thread.CurrentThread)
            {
                return Dispatcher.BeginInvoke(priority, action);

            }

            action();
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMainThread()
        {
            // Returns false when Dispatcher is null, because a null thread never equals the
            // current thread.
            return Dispatcher?.Thread == Thread.CurrentThread;
        }
    }
}
