/*
 * Lazy collection that holds hand ids and turns an id entry into full hand view props through
 * LoadItem, reading the hand from the database. Every id entry's context points its replayer at
 * this collection. The replayer receives the whole id list, not only the loaded items, plus a copy
 * of the items currently in the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.DataView.Controls;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    public class HandViewsLazyCollection : ScrollableLazyObservableCollection<HandIdViewProps, HandViewProps>, IReplayerHandListProvider
    {
        private readonly List<HandIdViewProps> _allHandViewProps;

        public HandViewsLazyCollection(List<HandIdViewProps> handIds, List<HandViewProps> initialValues = null, SessionAdvanced log = null) : base(handIds, initialValues, log)
        {
            _allHandViewProps = handIds;
            foreach (var handViewProperty in handIds)
            {
                handViewProperty.Context.ReplayerHandListProvider = this;
            }
        }

        public override HandViewProps LoadItem(HandIdViewProps handIdViewProps)
        {
            if (handIdViewProps == null) throw new ArgumentNullException(nameof(handIdViewProps));
            
            // A hand missing from the database yields a null item rather than an exception.
            var hand = HandsFromDatabaseProvider.GetHand(handIdViewProps.HandId);
            if (hand == null) return null;

            var item = handIdViewProps.ToHandViewProps(hand);

            return item;
        }

        public List<HandIdViewProps> GetReplayerHandList(Hand hand)
        {
            // Returns the constructor's list itself, not a copy, so later changes to that list
            // show here.
            return _allHandViewProps;
        }

        public List<HandViewProps> GetReplayerInitialHands(Hand hand)
        {
            return this.ToList();
        }
    }
}
