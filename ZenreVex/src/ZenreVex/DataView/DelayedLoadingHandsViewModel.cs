/*
 * Fills an observable collection of hands one at a time from a list of ids, reading each hand from
 * the database on a background task. It loads a first batch when the view loads, and ten more each
 * time scrolling nears the bottom. LastLoadedHandIndex is the cursor into the id list, shared by
 * both paths. _isLoadingHands and _skipNextScroll stop a second batch from starting while one is
 * still being awaited. A hand that fails to load is logged and skipped, not retried.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using System.Collections.Generic;

namespace ZenreVex.DataView
{
    [Obsolete]
    public class DelayedLoadingHandsViewModel : ObservableObject, IVerticalScrollingObserver, ILoadedObserver
    {
        /// <summary>
        /// This counts attempts, not added hands, so fewer are added when the ids run out or loads
        /// fail.
        /// </summary>
        public const int FIRST_LOAD_CHUNK = 30;
        private readonly List<int> m_handsIds;
        private ObservableCollection<Hand> _hands;
        private bool _isLoadingHands;

        private bool _skipNextScroll;
        /// <summary>
        /// Holds the index of the last id tried. It starts at -1, so the next id read is always at
        /// LastLoadedHandIndex + 1.
        /// </summary>
        public int LastLoadedHandIndex;

        public DelayedLoadingHandsViewModel(List<int> handsIds, List<Hand> initialHands = null)
        {
            LastLoadedHandIndex = -1;
            m_handsIds = handsIds;
            Hands = new DelayedLoadingHandsCollection(handsIds, initialHands);
        }

        public ObservableCollection<Hand> Hands
        {
            get { return _hands; }
            set
            {
                _hands = value;
                RaisePropertyChanged(nameof(Hands));
            }
        }

        public virtual async void LoadFirstHands()
        {
            if (_isLoadingHands)
                return;
            // The flag is set before the first await, so an OnLoaded that arrives during loading
            // returns at once.
            _isLoadingHands = true;
            // Only an empty collection is filled; once hands exist, later loads add nothing here.
            if (Hands.Count == 0)
                for (var i = 0; i < FIRST_LOAD_CHUNK; i++)
                    try
                    {
                        var hand = await GetNextHandAsync();
                        if (hand != null)
                            Hands.Add(hand);
                    }
                    catch (HandProcessingException)
                    {
                    }
                    catch (HandParsingException)
                    {
                    }
            _isLoadingHands = false;
        }

        public Task<Hand> GetNextHandAsync()
        {
            // The database read runs on a thread-pool task. When the caller is on the UI thread,
            // its await resumes there, so Hands.Add runs on that thread.
            return Task.Factory.StartNew(GetNextHand);
        }

        protected virtual Hand GetNextHand()
        {
            if (LastLoadedHandIndex + 1 < m_handsIds.Count)
            {
                try
                {
                    var hand = HandsFromDatabaseProvider.GetHand(m_handsIds[LastLoadedHandIndex + 1]);
                    // The cursor moves past the id on success and in the catch, so a failing id is
                    // skipped for good. Null is returned once all ids are used.
                    LastLoadedHandIndex++;
                    return hand;
                }
                catch (Exception er)
                {
                    LogSessions.Main.LogExceptionUnique("in DelayedLoadingHandsViewModel.GetNextHand", er);
                    LastLoadedHandIndex++;
                    return null;
                }
            }

            return null;
        }

        public async void OnVerticalScroll(double extentheight, double verticalOffset, double viewportHeight)
        {
            if (_skipNextScroll)
                return;

            try
            {
                // This fires within 10 units of the bottom; for example, extent 1000, offset 700
                // and viewport 295 give 995 >= 990, which loads more.
                if (viewportHeight + verticalOffset >= extentheight - 10)
                {
                    // This blocks scroll events raised during the awaits below from starting
                    // overlapping batches.
                    _skipNextScroll = true;


                    for (var i = 0; i < 10; i++)
                        try
                        {
                            var hand = await GetNextHandAsync();
                            if (hand != null)
                                Hands.Add(hand);
                        }
                        catch (HandProcessingException)
                        {
                        }
                        catch (HandParsingException)
                        {
                        }

                    _skipNextScroll = false;
                }
            }
            catch (Exception er)
            {
                LogSessions.Main.LogExceptionUnique("in OnVerticalScroll", er, false);
            }
        }

        public void OnLoaded()
        {
            LoadFirstHands();
        }
    }
}
