using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using Gurock.SmartInspect;
using ZenreVex.DataView;

namespace ZenreVex.Common.Infrastructure
{
    /// <summary>
    /// This is a simple ObservableCollection inheritor that supports lazy loading
    /// It may be used when you need to store large amount of data in the RAM or as a part of UI
    /// LoadNextAsync-method will asynchronously load the selected amount of data items into the collection, 
    /// using the implementation of LoadItem abstract method provided by the inheritor
    /// The inheritor may optionally initialize the collection by pack of "full" values
    /// LoadItem should be replaced in the inheritor to load a single value by the given key
    /// </summary>
    public abstract class LazyObservableCollection<TKey, TValue> : ThreadSafeObservableCollection<TValue>
    {
        private readonly List<TKey> _keys;
        private readonly List<TValue> _initialValues;
        private readonly SessionAdvanced _log;
        private readonly object _syncRoot;

        public bool BreakOnFails;
        public bool CancelLoadingRequested;

        /// <summary>
        /// Index of the last consumed initial value or key, failed loads included. A value of -1
        /// means nothing has been consumed.
        /// </summary>
        private int _loadedItemIndex;
        public int LoadedItemIndex
        {
            get { return _loadedItemIndex; }
            private set { _loadedItemIndex = value; }
        }

        public abstract TValue LoadItem(TKey key);

        /// <param name="keys"></param>
        /// <param name="initialValues">If given, all of the values will be added into the collection immediatelly</param>
        /// <param name="log"></param>
        protected LazyObservableCollection(List<TKey> keys, List<TValue> initialValues = null, SessionAdvanced log = null) : base(initialValues)
        {
            _syncRoot = new object();
            BreakOnFails = true;
            LoadedItemIndex = -1;
            _keys = keys;
            _initialValues = initialValues;
            _log = log ?? LogSessions.Main;

            if (initialValues != null)
            {
                // These values are passed to the base constructor, so marking them consumed stops
                // LoadNextAsync from adding them again until ClearItems resets the index.
                LoadedItemIndex = initialValues.Count - 1;
            }
        }

        /// <summary>
        /// Loads the next <paramref name="count"/> values
        /// </summary>
        /// <param name="count">Quantity of the values to load. After the first fail, it is trying to load 2*count values</param>
        /// <returns>Loaded items count</returns>
        public async Task<int> LoadNextAsync(int count)
        {
            var res = 0;
            var fails = 0;
            //пробуем загрузить count записей.
            //Если не удалось - пробуем загрузить в 2 раза больше
            CancelLoadingRequested = false;
            // Stops when nothing is left, count items have loaded, cancellation is requested, or
            // (with BreakOnFails) 2*count loads have failed. For count 5, that is up to 10
            // failures.
            while (HasItemsToLoad() && res < count && (!BreakOnFails || fails < 2 * count) && !CancelLoadingRequested)
            {

                var yield = await LoadNextAsync();
                // A null result counts as a failure. The index has already advanced, so that key
                // is skipped, not retried.
                if (yield == null)
                {
                    fails++;
                    continue;
                }
                res++;
            }

            CancelLoadingRequested = false;
            return res;
        }

        public bool HasItemsToLoad()
        {
            // Initial values and keys share one index. With 3 initial values, keys 0..2 are never
            // loaded, and loading from keys starts at keys[3].
            return (_initialValues != null && _initialValues.Count > LoadedItemIndex + 1) || (_keys.Count > LoadedItemIndex + 1);
        }

        public virtual async Task<TValue> LoadNextAsync()
        {
            TValue yield;
            if (_initialValues != null && _initialValues.Count > LoadedItemIndex + 1)
            {
                yield = _initialValues[LoadedItemIndex + 1];
                // Null initial values are not added but are still consumed.
                if (yield != null)
                {
                    Add(yield);
                }
                LoadedItemIndex++;
            }
            else if (_keys.Count > LoadedItemIndex + 1)
            {
                // LoadItem runs on a pool thread. Add and the index increment happen after the
                // await.
                yield = await Task.Factory.StartNew(() => TryLoadNextItem());
                if (yield != null)
                {
                    Add(yield);
                }
                LoadedItemIndex++;
            }
            else yield = default(TValue);
            return yield;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // After clearing, loading starts again from the first initial value or key.
            LoadedItemIndex = -1;
        }

        private TValue TryLoadNextItem()
        {
            try
            {
                return LoadItem(_keys[LoadedItemIndex + 1]);
            }
            catch (Exception e)
            {
                // Exceptions are logged as warnings and turned into a default value, which the
                // caller counts as a failed item.
                _log?.LogExceptionUnique($"in {GetType().Name}.LoadNextAsync", e, GetType().Name, Level.Warning);
                return default(TValue);
            }
        }
    }
}
