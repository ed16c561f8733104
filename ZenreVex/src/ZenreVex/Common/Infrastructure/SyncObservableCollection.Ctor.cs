using System.Collections.ObjectModel;
using Common;

namespace ZenreVex.Common.Infrastructure
{
    public partial class SyncObservableCollection<TIn, TOut>
    {
        /// <summary>The source's items converted, kept in step with the source as items are added, removed or reset.</summary>
        public SyncObservableCollection(ObservableCollection<TIn> source, IConverter<TIn, TOut> converter)
        {
            _source = source;
            Converter = converter;
            foreach (var item in source)
                Add(converter.Convert(item));
            // Subscribed after the current items are copied, so the copies keep the source's order
            // and none is added twice.
            _source.CollectionChanged += OnSourceCollectionChanged;
        }
    }
}
