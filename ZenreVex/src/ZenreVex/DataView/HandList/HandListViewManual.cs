/*
 * Stacks HandView controls for hands. Hands given to the constructor are added once the panel
 * loads, and others are added or inserted later. Children, ShownHandsIds and _shownHands stay
 * index-aligned, because each insert touches all three at the same index. The Invoke variants
 * queue the insert on the dispatcher at Background priority.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    public class HandListViewManual : VirtualizingStackPanel, IReplayerHandListProvider
    {
        private readonly IEnumerable<HandViewProps> _initialHands;
        private readonly List<HandViewProps> _shownHands = new List<HandViewProps>();
        public List<int> ShownHandsIds;
        public const int OpacityAnimationDurationMs = 150;

        /// <summary>An empty list, as a template makes it; hands come through AddHand.</summary>
        public HandListViewManual() : this(Enumerable.Empty<HandViewProps>())
        {
        }

        public HandListViewManual(IEnumerable<HandViewProps> handViewDatas)
        {
            ShownHandsIds = new List<int>();
            _initialHands = handViewDatas;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first stops a later Loaded event, such as one after the panel is
            // re-added, from adding the initial hands again.
            Loaded -= OnLoaded;
            _initialHands.ForEach(v => AddHandInvoke(v));
        }

        public DispatcherOperation AddHandInvoke(HandViewProps hand)
        {
            return DispatcherHelper.Invoke(() => AddHand(hand), DispatcherPriority.Background);
        }

        public DispatcherOperation InsertHandInvoke(int index, HandViewProps hand)
        {
            return DispatcherHelper.Invoke(() => InsertHand(index, hand), DispatcherPriority.Background);
        }

        public HandView AddHand(HandViewProps hand)
        {
            return InsertHand(Children.Count, hand);
        }

        public HandView InsertHand(int index, HandViewProps hand)
        {
            // With no focused player and a nonzero filter id, the first case that the filter's
            // proxy finds in the hand becomes the focused player; it stays null when there is no
            // proxy or no case.
            if (hand.PlayerInFocus == null && hand.Context.FilterId != 0)
            {
                var proxy = Workflow.Get<FilterCheckProxyProvider>().GetProxy(hand.Context.FilterId);
                if (proxy != null)
                    hand.PlayerInFocus = new HandAnalyzer(hand.Hand, null).CheckCases(proxy)?.FirstOrDefault();
            }

            hand.Context.ReplayerHandListProvider = this;

            var handView = new HandView(hand)
            {
                Opacity = 0,
            };

            // Starts invisible and fades to full opacity over 150 ms once loaded.
            Children.Insert(index, handView);

            // Every hand except the first one added gets a separator.
            if (Children.Count > 1)
                handView.ShowSeparator();

            handView.Loaded += (s, e) => handView.AnimateOpacity(1, OpacityAnimationDurationMs);

            ShownHandsIds.Insert(index, hand.Hand.IdInDatabase);
            _shownHands.Insert(index, hand);

            return handView;
        }

        public List<HandIdViewProps> GetReplayerHandList(Hand hand)
        {
            // Always empty; the replayer gets hands from this panel only through
            // GetReplayerInitialHands.
            return new List<HandIdViewProps>();
        }

        public List<HandViewProps> GetReplayerInitialHands(Hand hand)
        {
            // Returns a copy, so callers can't change _shownHands.
            var initialHands = _shownHands.ToList();
            return initialHands;
        }
    }
}
