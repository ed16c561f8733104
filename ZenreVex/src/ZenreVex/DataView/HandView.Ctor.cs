/*
 * Builds a hand's view from its props: it takes the hand, config and focused player from them,
 * lays out three columns, builds the menu and plot icon before the first UpdateView, enables
 * dragging, and opens the replayer on double click when the options ask. The short constructor
 * makes such props for a hand and hero.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer;

namespace ZenreVex.DataView
{
    public partial class HandView
    {
        /// <summary>A hand seen by a player: marked-hand label, cards and actions by street, blinds and date.</summary>
        public HandView(HandViewProps handProps)
        {
            _handProps = handProps;
            hand = handProps.Hand;
            config = handProps.Context?.Config;
            // An explicit PlayerInFocus wins; otherwise the context's focused player provider
            // names one for the hand; with neither, no player is in focus.
            playrInFocus = handProps.PlayerInFocus
                           ?? (handProps.Context?.IFocusedPlayerProvider != null
                               ? handProps.Context.IFocusedPlayerProvider.GetFocusedPlayer(hand).Nickname
                               : null);
            filterGroupAbbr = handProps.Group?.Abbreviation;
            isMarked = MarkedHandsProvider != null && MarkedHandsProvider.IsHandMarked(hand);

            // Auto, star, auto: the middle column takes the width left between the two
            // content-sized ones.
            this.AddColumns(1, GridLength.Auto)
                .AddColumns(1, new GridLength(1, GridUnitType.Star))
                .AddColumns(1, GridLength.Auto);

            handViewExtraIconsPanel = new StackPanel { Orientation = Orientation.Horizontal };

            BuildMenu(hand);
            BuildShowHandPlotIcon();
            UpdateView();

            StartDragEvent.SetEnabled(this, true);
            StartDragEvent.AddPreviewDragInitiatedHandler(this, OnPreviewDragInitiated);

            if (handProps.Options != null && handProps.Options.AssignReplayer)
                MouseLeftButtonDown += OnMouseLeftButtonDownShowReplayer;
        }

        public HandView(Hand hand, string heroname = null)
            : this(HandViewProps.Create(hand).Player(heroname).AssignReplayer().Build())
        {
        }

        private void OnMouseLeftButtonDownShowReplayer(object sender, MouseButtonEventArgs e)
        {
            // Single clicks fall through unhandled; only the second click of a double click opens
            // the replayer.
            if (e.ClickCount != 2)
                return;

            ReplayerService.ShowReplayer(ReplayerViewProps.Create(_handProps).Build());
            e.Handled = true;
        }
    }
}
