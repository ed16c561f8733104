/*
 * Mirrors change notifications from a source ObservableCollection into this collection, converting
 * incoming items through Converter and applying removals and moves at the same indices so both
 * lists stay position-aligned.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Common;

namespace ZenreVex.Common.Infrastructure
{
    public partial class SyncObservableCollection<TIn, TOut> : ObservableCollection<TOut>
    {
        private readonly ObservableCollection<TIn> _source;

        /// <summary>
        /// Must be set before the source raises Add, Replace or Reset events carrying items,
        /// because those paths call Convert on it.
        /// </summary>
        public IConverter<TIn, TOut> Converter;

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                for (var i = 0; i < args.NewItems.Count; i++)
                    Insert(
                        args.NewStartingIndex + i,
                        Converter.Convert((TIn)args.NewItems[i]));
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                // Removing repeatedly at the same starting index works because each removal shifts
                // later items down, e.g. removing 3 items from index 2 deletes the original
                // indices 2, 3 and 4.
                for (var i = 0; i < args.OldItems.Count; i++)
                    RemoveAt(args.OldStartingIndex);
            }
            else if (args.Action == NotifyCollectionChangedAction.Replace)
            {
                for (var i = 0; i < args.NewItems.Count; i++)
                    this[args.NewStartingIndex + i] = Converter.Convert((TIn)args.NewItems[i]);
            }
            else if (args.Action == NotifyCollectionChangedAction.Move)
            {
                Move(args.OldStartingIndex, args.NewStartingIndex);
            }
            else if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                Clear();
                // Reset always clears this collection, and items are added back only when the
                // event carries NewItems.
                if (args.NewItems != null)
                {
                    for (var i = 0; i < args.NewItems.Count; i++)
                        Add(Converter.Convert((TIn)args.NewItems[i]));
                }
            }
        }
    }
}
