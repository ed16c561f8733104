/*
 * An observable collection that raises CollectionChanged separately for each subscriber. A handler
 * whose target is a DispatcherObject owned by another thread gets a queued Reset on that thread in
 * place of the original arguments, so it must reread the whole collection. Every other handler is
 * called directly with the real event.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    public partial class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Overridden so that OnCollectionChanged below can walk this event's own invocation list;
        /// the base event is not raised.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var eventHandler = CollectionChanged;
            if (eventHandler == null)
                return;
            var invocationList = eventHandler.GetInvocationList();
            for (var index = 0; index < invocationList.Length; ++index)
            {
                var nh = (NotifyCollectionChangedEventHandler)invocationList[index];
                if (nh.Target is DispatcherObject target 
                    && target.Dispatcher != null 
                    && !target.Dispatcher.CheckAccess())
                {
                    // Queued at Normal priority without waiting, so the collection may change
                    // again before the Reset handler runs.
                    target.Dispatcher.BeginInvoke(new Action(() => nh(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))), DispatcherPriority.Normal);
                }
                else
                {
                    nh(this, e);
                }
            }
        }
    }
}
