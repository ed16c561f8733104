/*
 * Observable collection of hand view props that registers itself as the replayer hand-list source
 * for every item. That covers both the items given to the constructor and any inserted later
 * through InsertItem. The replayer gets a snapshot of the current items and an empty id list.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.DataModel;
using ZenreVex.DataView.Controls;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    public class HandViewCollection : ScrollableObservableCollection<HandViewProps>, IReplayerHandListProvider
    {
        private readonly List<HandViewProps> _allHandViewProps;

        public HandViewCollection(List<HandViewProps> values, SessionAdvanced log = null) : base(values, log)
        {
            _allHandViewProps = values;
            foreach (var handViewProperty in values)
            {
                handViewProperty.Context.ReplayerHandListProvider = this;
            }
        }

        public List<HandIdViewProps> GetReplayerHandList(Hand hand)
        {
            return new List<HandIdViewProps>();
        }

        public List<HandViewProps> GetReplayerInitialHands(Hand hand)
        {
            return this.ToList();
        }


        protected override void InsertItem(int index, HandViewProps item)
        {
            base.InsertItem(index, item);
            // Set after the base insert, so items added after construction also point their
            // replayer at this collection.
            item.Context.ReplayerHandListProvider = this;
        }
    }
}
