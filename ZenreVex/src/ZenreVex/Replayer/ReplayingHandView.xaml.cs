/*
 * Code-behind for the replayer hand view that links the view to a ReplayerHandViewModel held as
 * its DataContext. When a model is set, the view subscribes to the model's street animation events
 * and passes its current size to the model. Those events slide board card containers into place or
 * back out, and the backward slide trims the model's board cards once it ends. When the view's
 * size changes, the width is saved to the config and the new size goes to the model.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Interaction logic for ReplayingHandView.xaml
    /// </summary>
    public partial class ReplayingHandView
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property.Name == "DataContext" && ViewModel != null)
            {
                ViewModel.StreetCardsAnimated += OnStreetCardsAnimated;
                ViewModel.StreetCardsBackAnimated += OnStreetCardsBackAnimated;
                // a hand given to a view already sized takes its size now (no size change follows): its seats are placed
                ViewModel.ReplayerSize = new Size(ActualWidth, ActualHeight);
            }
        }

        public ReplayerHandViewModel ViewModel
        {
            // A cast of DataContext: it is null when DataContext is null and throws when
            // DataContext holds some other type.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return ((ReplayerHandViewModel)DataContext); }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnStreetCardsAnimated(Streets street)
        {
            try
            {
                if (street == Streets.Flop)
                {
                    // Each flop card starts at opacity 0, and the first argument moves it left by
                    // 0.75 card widths per index. For example, with BoardCardWidth 40, card 0 gets
                    // 0, card 1 gets -30 and card 2 gets -60, so all three slide out from the
                    // first card's place.
                    for (int i = 0; i < 3; i++)
                    {
                        var element = BoardCardsItemsControl.ItemContainerGenerator.ContainerFromIndex(i).Cast<UIElement>();
                        element.Opacity = 0;
                        element.AnimateTranslate(-ViewModel.BoardCardWidth * 0.75 * i, 0, 0, 0, EasingMode.EaseOut, EasingMode.EaseOut, 1, null, 200);
                    }
                }
                else
                {
                    // The container index is (int)street - 1, so each later street's enum value
                    // must be one more than its card's position on the board.
                    var element = BoardCardsItemsControl.ItemContainerGenerator.ContainerFromIndex((int)street - 1).Cast<UIElement>();
                    element.Opacity = 0;
                    element.AnimateTranslate(-ViewModel.BoardCardWidth * 0.75, 0, 0, 0, EasingMode.EaseOut, EasingMode.EaseOut, 1, null, 200);
                }
            }
            catch (Exception e)
            {
                // If finding or animating a container throws, the error is logged and that street
                // is drawn without animation.
                LogSessions.Replayer.LogException("in ReplayingHandView.OnStreetCardsAnimated", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnStreetCardsBackAnimated(Streets street)
        {
            if (street != Streets.Flop)
            {
                var element = BoardCardsItemsControl.ItemContainerGenerator.ContainerFromIndex((int)street - 1).Cast<UIElement>();
                // When the slide ends, the callback keeps only the first (int)street - 1 cards.
                // For example, a street value of 4 keeps 3 cards and drops the card that just slid
                // away.
                element.AnimateTranslate(0, 0, -ViewModel.BoardCardWidth * 0.75, 0, EasingMode.EaseOut, EasingMode.EaseOut, 0, () => { ViewModel.BoardCards = ViewModel.BoardCards.Take((int)street-1).ToList(); }, 200, true, 0, 50);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    var element = BoardCardsItemsControl.ItemContainerGenerator.ContainerFromIndex(i).Cast<UIElement>();

                    // Each of the three flop callbacks sets BoardCards to null, so the board is
                    // empty after the slides, whichever callback runs first.
                    element.AnimateTranslate(0, 0, -ViewModel.BoardCardWidth*0.75*i, 0, EasingMode.EaseOut, EasingMode.EaseOut, 0, () => { ViewModel.BoardCards = null; }, 200, true, 0, 50);
                }
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnMainGridSizeChanged(object sender, SizeChangedEventArgs e)
		{
			var vm = ViewModel;

			// Nothing is done until the root grid has a width and a model is set; a model that
			// arrives later gets the size through OnPropertyChanged.
			if (ReplayerHandViewRootGrid == null || ReplayerHandViewRootGrid.ActualWidth <= 0 || vm == null)
				return;

			// The full and mini replayers keep their widths in separate settings, and the config
			// is saved on every size change.
			if (!vm.IsMini)
				ConfigReplayer.I.ReplayerWidth = ActualWidth;
			else
				ConfigReplayer.I.MiniReplayerWidth = ActualWidth;

			ConfigReplayer.I.Save();

			vm.ReplayerSize = new Size(ActualWidth, ActualHeight);
		}
	}
}
