/*
 * Builds the head of a hand plot as a vertical stack: a title with the game type, a caption with
 * the room and the short date-time, then a five-column grid with one auto-height row per player.
 * The constructor only stores the hand, options and observer, so nothing appears until Populate
 * runs. Populate clears the earlier children, so it can run again to rebuild the view. Clicking a
 * nickname that is not highlighted reports it to the observer.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	/// <summary>
	/// The head of the plotted hand: its game and when it was played, then its players (position, name, stack,
	/// their VPIP/PFR when the options show stats, their cards when known); a click on a player highlights him.
	/// </summary>
	public class HandPlotHeaderView : StackPanel
	{
		readonly HandPlotInfo hand;
		readonly HandPlotOptions options;
		readonly IHandPlotViewStateObserver viewStateObserver;

		public HandPlotHeaderView(HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver viewStateObserver)
		{
			this.hand = hand;
			this.options = options;
			this.viewStateObserver = viewStateObserver;
		}

		public void Populate()
		{
			Children.Clear();
			Children.Add(new TextBlock { Text = hand.GameTypeString }.WithFontOptions(HandPlotView.TitleFont));
			Children.Add(new TextBlock { Text = hand.Room + ", " + hand.DatePlayed.ToString("g") }.WithFontOptions(HandPlotView.CaptionFont));

			var grid = new Grid().WithMargin(0, 12, 0, 0);
			Children.Add(grid);
			// The columns are position, nickname, stack, VPIP/PFR and cards. All five exist even
			// when stats are off or cards are unknown, and those cells are then left empty.
			for (int i = 0; i < 5; i++)
				grid.AddColumn(GridUnitType.Auto);

			foreach (var player in hand.Players)
			{
				grid.AddRowAutoHeight();
				// The row just added is the last one, so its index is the row count minus one.
				int row = grid.RowDefinitions.Count - 1;

				grid.AddChild(new TextBlock { Text = player.Position.ToPosAbbr(hand.GameType.TableSize) }.WithFontOptions(HandPlotView.CaptionFont), 0, row)
					.WithMargin(0, 2, 12, 2);

				bool highlighted = options.HighlightedPlayer == player.Nickname;
				var nickname = grid.AddChild(new TextBlock { Text = options.HideNicknames ? hand.GetAlternativeNickname(player.Nickname) : player.Nickname }
					.WithFontOptions(highlighted ? HandPlotView.HighlitedNicknameFont : HandPlotView.TextFont), 1, row).WithMargin(0, 2, 12, 2);
				// The highlighted player gets no click handler and no hand cursor. The handler
				// reports the real nickname even when an alternative one is displayed.
				if (!highlighted)
				{
					var name = player.Nickname;
					nickname.MouseLeftButtonDown += (s, e) => viewStateObserver.OnPlayerHighlighted(name);
					nickname.Cursor = Cursors.Hand;
				}

				grid.AddChild(new TextBlock { Text = HandPlotStreetView.FormatAmount(player.Stacksize, hand, options) }.WithFontOptions(HandPlotView.SecondaryTextFont), 2, row)
					.WithMargin(0, 2, 12, 2);

				if (options.ShowStats)
					grid.AddChild(new TextBlock { Text = player.Vpip.Rounded().ToInvariantString() + "/" + player.Pfr.Rounded().ToInvariantString() }
						.WithFontOptions(HandPlotView.CaptionFont), 3, row).WithMargin(0, 2, 12, 2);

				if (!string.IsNullOrEmpty(player.PocketCards))
					grid.AddChild(HandPlotView.CreateCardsView(player.PocketCards), 4, row).WithMargin(0, 2, 0, 2);
			}
		}
	}
}
