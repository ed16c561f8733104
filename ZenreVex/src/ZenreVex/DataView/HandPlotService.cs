/*
 * Opens a hand plot window for a chosen hand and picks how the window steps between neighbouring
 * hands. Marked-hand lists already hold full Hand objects, so an eager HandPlotNavigationProvider
 * over those hands is used. Otherwise the context yields hand ids, which a
 * HandPlotNavigationProviderLazy resolves on demand through a new HandsCache. In both paths, when
 * the opened hand is missing from the list, it is inserted at index 0 and the cursor starts there.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView.Controls;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public class HandPlotService
    {
        public static void OpenFromHandViewProps(HandViewProps props)
        {
            if (props == null)
                throw new ArgumentNullException("props");

            ConfigHandPlot.I.ToHandPlotOptions().HighlightedPlayer = props.PlayerInFocus; // HACK !

            List<Hand> replayerHands;
            int index;
            if (props.Context != null && props.Context.IsMarkedHandsList)
            {
                // The provider is treated as a list of HandViewProps, and only each entry's Hand
                // is kept for navigation.
                replayerHands = (props.Context.ReplayerHandListProvider as IList<HandViewProps>).ToList(x => x.Hand);
                index = replayerHands.IndexOf(props.Hand);
                if (index == -1) // fallback
                {
                    index = 0;
                    // Inserting the hand at the front keeps index 0 consistent with the hand being
                    // shown, so the next step goes to the first listed hand.
                    replayerHands.Insert(0, props.Hand);
                }
                var navigationProvider = new HandPlotNavigationProvider(replayerHands, index);
                OpenHandPlotWindow(props.Hand, navigationProvider);
            }
            else
            {
                // With no context or no provider, the null-conditional chain yields null and an
                // empty list is used. The fallback below then makes the opened hand the only
                // entry.
                var handsIds = props.Context?.ReplayerHandListProvider?.GetReplayerHandList(props.Hand).ToList(x => x.HandId) ?? new List<int>();
                // Hands are matched here by their database id instead of by object, because the
                // lazy provider works only with ids.
                index = handsIds.IndexOf(props.Hand.IdInDatabase);
                if (index == -1) // fallback
                {
                    handsIds.Insert(0, props.Hand.IdInDatabase);
                    index = 0;
                }
                var navigationProvider = new HandPlotNavigationProviderLazy(handsIds, index, new HandsCache());
                OpenHandPlotWindow(props.Hand, navigationProvider);
            }
        }

        public static void OpenHandPlotWindow(Hand hand, IHandPlotNavigationProvider navigationProvider)
        {
            var repo = Workflow.Get<PlayersBaseStatsRepository>();
            // The view model gets the current hand plot options and a base stats repository taken
            // from Workflow.
            var viewModel = new HandPlotWindowViewModel(hand, navigationProvider, null, repo, ConfigHandPlot.I.ToHandPlotOptions());
            var window = new HandPlotWindow() { DataContext = viewModel };
            // The window is sized to the working area and repositioned to fit a monitor before it
            // is shown.
            window.SetOpenToFitWorkingArea().AdjustPositionToFitMonitor().Show();
        }
    }
}
