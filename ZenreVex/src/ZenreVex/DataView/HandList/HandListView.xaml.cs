/*
 * Builds hand list views whose DataContext is a hand view collection made from either id-based or
 * full hand props. Callers can then add hands or cap the height fluently.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.DataView.HandList
{
    public partial class HandListView
    {
        public const int ResctrictedHeightValue = 350;

        public static HandListView Create(List<HandIdViewProps> hands)
        {
            var result = new HandListView
            {
                DataContext = new HandViewsLazyCollection(hands, null, LogSessions.Main)
            };

            return result;
        }

        public static HandListView Create(List<HandViewProps> hands)
        {
            var result = new HandListView
            {
                DataContext = new HandViewCollection(hands, LogSessions.Main)
            };

            return result;
        }

        /// <summary>
        /// The cast throws when DataContext is not an ObservableCollection&lt;HandViewProps&gt;, so
        /// call this only on views whose collection is one.
        /// </summary>
        public void AddHand(HandViewProps hand)
        {
            ((ObservableCollection<HandViewProps>)DataContext).Add(hand);
        }

        /// <summary>
        /// Returns the same instance so it chains directly after Create.
        /// </summary>
        public HandListView RestrictHeight()
        {
            this.MaxHeight = ResctrictedHeightValue;

            return this;
        }
    }
}
