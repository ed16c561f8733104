/*
 * Builds the showdown or result panel: a title, then a two-column grid that places players left
 * then right, one row at a time. Each cell is a Border whose lines and padding appear only on
 * sides that face a neighbouring cell. AddShowdownResult fills each cell with the pocket cards
 * when they are known, the nickname, the hand value, and the won or lost amount. Clicking a
 * nickname that is not highlighted reports that player to the view state observer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public partial class HandPlotShowdownView: StackPanel
	{
		public void Populate()
		{
			this.Children.Add(
				new TextBlock { Text = (this.hand.Showdown.HasShowdown ? "Showdown" : "Result").HandPlotViewLoc().ToUpper() }.WithFontOptions(HandPlotView.TitleFont));
			var grid = new Grid().WithMargin(0, 12, 0, 0);
			this.Children.Add(grid);
			grid.AddColumn(GridUnitType.Star, 1);
			grid.AddColumn(GridUnitType.Star, 1);
			for (int i = 0; i < this.hand.Showdown.PlayerResults.Count; i++)
			{
				var player = this.hand.Showdown.PlayerResults[i];

				// Even indices start a new row, so the player with index i sits in row i / 2 and
				// column i % 2.
				if (i % 2 == 0)
					grid.AddRow(GridUnitType.Auto, 1);

				Border border = new Border();
				grid.AddChild(border, i % 2, grid.RowDefinitions.Count - 1, columnSpan: 1, rowSpan: 1, zIndex: 0);
				// With 3 players, player 0 gets right and bottom lines, player 1 a left line only,
				// and player 2 top and right lines. The bottom check i + 2 >= Count marks the last
				// row.
				border.BorderThickness = new Thickness(
					i % 2 == 0 ? 0 : 1,
					i / 2 == 0 ? 0 : 1,
					i % 2 == 1 || this.hand.Showdown.PlayerResults.Count == 1 ? 0 : 1,
					i + 2 >= this.hand.Showdown.PlayerResults.Count ? 0 : 1
				);
				border.BorderBrush = "#2F2F2F".ToBrush();
				// Padding is set only on the sides that have a divider, which keeps content 20 to
				// 23 pixels away from the lines.
				border.Padding = new Thickness(
					i % 2 == 0 ? 0 : 23,
					i / 2 == 0 ? 0 : 20,
					i % 2 == 1 ? 0 : 20,
					i + 2 >= this.hand.Showdown.PlayerResults.Count ? 0 : 20
				);
				var stackPanel = new StackPanel();
				border.Child = stackPanel;

				this.AddShowdownResult(player, stackPanel);
			}
		}

		StackPanel AddShowdownResult(PlayerResultHandPlotInfo player, StackPanel parent)
		{
			// Text goes straight into the cell unless cards are known. In that case the cell turns
			// horizontal, with the cards on the left and the text stacked in a nested panel.
			StackPanel content = parent;
			if (player.HasKnownCards)
			{
				parent.Orientation = Orientation.Horizontal;

				parent.AddChild(HandPlotView.CreateCardsView(player.PocketCards).WithMargin(0, 5, 0, 0).AlignLeftTop());
				content = parent.AddChild(new StackPanel()).WithMargin(8, 0, 0, 0);
			}

			// Highlighting is decided by an exact match on the nickname.
			bool highlighted =
				this.options.HighlightedPlayer == player.Nickname;

			var nick = content.AddChild(new TextBlock {Text = player.Nickname});
			var nickname = nick.WithFontOptions(highlighted ? HandPlotView.HighlitedNicknameFont : HandPlotView.SecondaryTextFont);

			if (player.HandValue.HasValue)
				content.AddChild(
					new TextBlock { Text = player.HandValue.ToString().HandPlotViewLoc() }.WithFontOptions(HandPlotView.CaptionFont));

			if (!highlighted)
			{
				nickname.MouseLeftButtonDown += (s, e) => { this.viewStateObserver.OnPlayerHighlighted(player.Nickname); };
				nickname.Cursor = Cursors.Hand;
			}

			string action = (player.IsWinner ? "Won" : "Lost").HandPlotViewLoc();
			// A near-zero amount leaves only "Won" or "Lost". Otherwise the absolute amount is
			// appended, because the word already carries the sign.
			if (!player.AmountWon.IsAlmostZero())
			{
				// For example, AmountWon of -3 with a big blind of 0.5 gives 6 before
				// RoundAmountInBb is applied, so the text reads "Lost 6 bb".
				if (this.options.AmountsInBigBlinds)
					action += " " + (Math.Abs(player.AmountWon) / this.hand.GameType.BBAmount).RoundAmountInBb().ToInvariantString() + " bb";
				else
					action += " " + this.hand.Currency.ToAbbreviation() + Math.Abs(player.AmountWon).Rounded(2).ToInvariantString();
			}

			content.AddTextBlock(action).WithFontOptions(player.IsWinner ? HandPlotView.WonTextFont : HandPlotView.LostTextFont);

			// Only TextBlocks in the text panel get the font size + 5 line height. When cards are
			// shown, that is the nested panel, not the cell.
			foreach (var textBlock in content.Children.OfType<TextBlock>())
			{
				textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
				textBlock.LineHeight = textBlock.FontSize + 5;
			}

			// The outer cell panel is returned, not the nested text panel.
			return parent;
		}

		readonly HandPlotInfo hand;
		readonly HandPlotOptions options;
		readonly IHandPlotViewStateObserver viewStateObserver;
	}
}
