/*
 * Counts hands that match hands-counter filters for each filter and player pair, and keeps those
 * hands until the count is cleared. OnHandParsed runs a HandAnalyzer over each hero hand against
 * the proxy of every tracked filter id. Each nickname it returns gets the hand appended through
 * UpdateProvider, and the new unchecked count is published as a HandsCounterValueChanged event.
 * Tracked filter ids come from hands-counter cells in popup and HUD profile tables, and the list
 * is rebuilt whenever either profile proxy changes. Readers and OnCounterChecked share one lock
 * with UpdateProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using NicknameRoom = ZenreVex.Poker.NicknameRoom;

namespace ZenreVex.Import
{
    public partial class HandsCounterDataProvider
    {
        /// <summary>
        /// Distinct filter ids found in hands-counter cells; InitFilterIds replaces the whole list,
        /// and OnHandParsed returns early while it is empty.
        /// </summary>
        private List<int> _filterIds;
        /// <summary>
        /// One entry for each filter id and player pair, created by UpdateProvider on that pair's
        /// first matching hand.
        /// </summary>
        private Dictionary<HandsCounterDataProvider.Key, HandsCounterDataProvider.CounterData> _countersData;
        /// <summary>
        /// Guards _countersData and the CounterData objects inside it; each reader and writer in
        /// this class locks on it.
        /// </summary>
        private object _locker;
        /// <summary>
        /// Gives the FilterCheckProxy for a filter id; a null proxy makes OnHandParsed skip that
        /// filter.
        /// </summary>
        private FilterCheckProxyProvider _filterCheckProxyProvider;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetUncheckedHandsCount(int counterFilterId, NicknameRoom player)
        {
            // A pair with no entry yet reports 0, the same value as a pair that was just checked.
            lock (this._locker)
            {
                CounterData counterData = this._countersData.GetValue<Key, HandsCounterDataProvider.CounterData>(new HandsCounterDataProvider.Key(counterFilterId, player));
                if (counterData != null)
                    return counterData.UncheckedHandsCount;
                return 0;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<Hand> GetHands(int counterFilterId, NicknameRoom player)
        {
            // ToList copies the hands while the lock is held, so callers can enumerate the copy
            // while UpdateProvider keeps appending; a missing entry gives an empty list, not null.
            lock (this._locker)
                return _countersData.GetValue(new HandsCounterDataProvider.Key(counterFilterId, player))?.Hands.ToList() ??
                       new List<Hand>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<int> GetHandsIds(int counterFilterId, NicknameRoom player)
        {
            lock (this._locker)
            {
                var counterData = this._countersData
                    .GetValue(new HandsCounterDataProvider.Key(counterFilterId, player));

                // Hands map to their database ids in the order they were added, and a missing
                // entry gives an empty list.
                return counterData?
                           .Hands.Select(x => x.IdInDatabase).ToList()
                       ?? new List<int>();
            }
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnCounterChecked(int counterFilterId, NicknameRoom player)
        {
            lock (_locker)
            {
                CounterData counterData = this._countersData.GetValue(new Key(counterFilterId, player));
                if (counterData == null)
                    return;
                // Only the count is reset and Hands is kept, so after 3 unchecked hands the count
                // becomes 0 but GetHands still returns all 3.
                counterData.UncheckedHandsCount = 0;
                Workflow.EventAggregator.GetEvent<HandsCounterValueChanged>().Publish(new HandsCounterValueChangedArgs()
                {
                    Player = player,
                    NewHandsCount = 0,
                    CounterFilterId = counterFilterId
                });
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnHandParsed(Hand hand)
        {
            // Skips hands with no hero, any hand that arrives while auto-import is not started,
            // and every hand when no profile has a hands-counter cell.
            if (!hand.HasHero || !AutoImportWorker.IsStarted || this._filterIds.Count <= 0)
                return;
            // A single analyzer for this hand is shared by every filter checked below.
            var handAnalyzer = new HandAnalyzer(hand, null);
            foreach (int filterId in this._filterIds)
            {
                FilterCheckProxy proxy = _filterCheckProxyProvider.GetProxy(filterId);
                if (proxy != null)
                {
                    List<string> stringList = handAnalyzer.CheckCases(proxy);
                    if (stringList != null)
                    {
                        foreach (string nickname in stringList.NotNull<string>())
                        {
                            // UpdateProvider runs while the args are built, so the published count
                            // already includes this hand; a second match for filter 5 and one
                            // player publishes 2.
                            Workflow.EventAggregator.GetEvent<HandsCounterValueChanged>().Publish(new HandsCounterValueChangedArgs()
                            {
                                CounterFilterId = filterId,
                                Player = nickname.ToNicknameRoom(hand.Room),
                                NewHandsCount = this.UpdateProvider(filterId, nickname, hand)
                            });
                        }
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int UpdateProvider(int filterId, string nickname, Hand hand)
        {
            lock (this._locker)
            {
                HandsCounterDataProvider.Key key = new HandsCounterDataProvider.Key(filterId, nickname.ToNicknameRoom(hand.Room));
                HandsCounterDataProvider.CounterData counterData;
                
                // For an existing entry the hand is appended and the count raised, so a count of 2
                // becomes 3 and 3 is returned.
                if (this._countersData.TryGetValue(key, out counterData))
                {
                    counterData.Hands.Add(hand);
                    ++counterData.UncheckedHandsCount;
                    return counterData.UncheckedHandsCount;
                }
                // The first match for a pair creates its entry with one hand and a count of 1, and
                // the return below reports that 1.
                this._countersData.Add(key, new HandsCounterDataProvider.CounterData()
                {
                    Hands = new List<Hand>() {hand},
                    UncheckedHandsCount = 1
                });
            }
            return 1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitFilterIds() => _filterIds = GetFilterIds().ToList();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IEnumerable<int> GetFilterIds()
        {
            // Union and Distinct merge popups and filter ids shared across popup and HUD profiles,
            // so two cells both using filter 7 give a single 7 and each hand is checked once per
            // filter.
            return Workflow.Get<Repository<PopupProfile>>().ListObjects
                .Select(x => x.Popup)
                .Union(Workflow.Get<Repository<HudProfile>>().ListObjects.Select(x => x.Popup))
                .SelectMany(x => x.GetAllStatsTables())
                .SelectMany(x => x.Cells.Select(y => y.Content))
                .OfType<HandsCounterCellContent>()
                .Select(x => x.FilterId)
                .Distinct();
        }

        /// <summary>
        /// Any HUD or popup profile change rebuilds the whole filter id list from all profiles
        /// rather than patching it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _filterCheckProxyProvider_HudProfileProxyChanged(HudProfile hudProfile) => InitFilterIds();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _filterCheckProxyProvider_PopupProfileProxyChanged(PopupProfile popupProfile) => InitFilterIds();

        /// <summary>
        /// Hands grows with every match, while UncheckedHandsCount counts only the matches since
        /// the last OnCounterChecked.
        /// </summary>
        public class CounterData
        {
            public int UncheckedHandsCount;
            public List<Hand> Hands;
        }

        /// <summary>
        /// Dictionary key that relies on default struct equality, which compares FilterId and
        /// Player field by field.
        /// </summary>
        private struct Key
        {
            public int FilterId;
            public NicknameRoom Player;

           [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Key(int filterId, NicknameRoom player)
            {
                FilterId = filterId;
                Player = player;
            }
        }
    }
}
