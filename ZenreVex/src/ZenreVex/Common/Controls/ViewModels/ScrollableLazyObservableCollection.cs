/*
 * Loads values for a key list in chunks, 30 when the view reports it is loaded, then 10 more
 * whenever vertical scrolling nears the end. One flag records that the first portion was requested
 * and is reset when items are cleared; another blocks overlapping scroll loads. The plain subclass
 * uses each key as its own value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common.Infrastructure;
using ZenreVex.DataView;

namespace ZenreVex.Common.Controls.ViewModels
{
    public abstract class ScrollableLazyObservableCollection <TKey, TValue> : LazyObservableCollection<TKey, TValue>, IVerticalScrollingObserver, ILoadedObserver
    {
        private bool loadingStarted = false;
        private bool loaded = false;
        public int FirstLoadChunk;
        public int NextLoadingChunk;

        public ScrollableLazyObservableCollection(List<TKey> keys, List<TValue> initialValues = null, SessionAdvanced log = null) : base(keys, initialValues, log)
        {
            FirstLoadChunk = 30;
            NextLoadingChunk = 10;
        }

        public async void OnVerticalScroll(double extentheight, double verticalOffset, double viewportHeight)
        {
            if (loadingStarted)
                return;

            // Loads more when the viewport bottom is within 10 units of the content end, e.g.
            // extent 500, offset 395, viewport 100 gives 495 >= 490.
            if (viewportHeight + verticalOffset >= extentheight - 10)
            {
                loadingStarted = true;
                await LoadNextAsync(NextLoadingChunk);
                loadingStarted = false;
            }
        }

        public async Task LoadFirstPortion()
        {
            // Set before awaiting, so a second OnLoaded during the load returns early.
            loaded = true;
            await LoadNextAsync(FirstLoadChunk);
        }

        public async void OnLoaded()
        {
            if (loaded)
                return;

            await LoadFirstPortion();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            loaded = false;

            //DO NOT RESET loadingStarted because it is Common property for all player nicks in popup
        }
    }

    public class ScrollableObservableCollection<TValue> : ScrollableLazyObservableCollection<TValue, TValue>
    {
        public ScrollableObservableCollection(List<TValue> values, SessionAdvanced log = null) : base (values, log: log)
        {
        }

        public override TValue LoadItem(TValue key)
        {
            return key;
        }
    }
}
