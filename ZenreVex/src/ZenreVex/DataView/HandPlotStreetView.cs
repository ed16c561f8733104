/*
 * Renders one street of a hand plot: a horizontal title row (street name, pot, player count, and
 * board cards when present), followed by one text line per action. Populate clears the children
 * and rebuilds them, and it is the only step that fills the view. A running pot starts at the
 * street's pot and grows by each amount that is not a fold or check, so each bet size is measured
 * against the pot before that action. The header view also uses FormatAmount for stacks.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	/// <summary>
	/// A street of the plotted hand: its name, the pot and the players in it, its board, then its actions in order
	/// (a run of folds as one line), each with its amount and, when the options ask, its size against the pot;
	/// a click on a player highlights him in the plot.
	/// </summary>
	public class HandPlotStreetView : StackPanel
	{
		readonly StreetHandPlotInfo street;
		readonly HandPlotOptions options;
		readonly HandPlotInfo hand;
		readonly IHandPlotViewStateObserver viewStateObserver;

		public HandPlotStreetView(StreetHandPlotInfo street, HandPlotOptions options, HandPlotInfo hand, IHandPlotViewStateObserver viewStateObserver)
		{
			this.street = street;
			this.options = options;
			this.hand = hand;
			this.viewStateObserver = viewStateObserver;
			Margin = new Thickness(20, 0, 20, 20);
		}

		public void Populate()
		{
			Children.Clear();

			var title = new StackPanel { Orientation = Orientation.Horizontal };
			Children.Add(title);
			title.AddChild(new TextBlock { Text = street.Street.ToString().HandPlotViewLoc().ToUpper() }.WithFontOptions(HandPlotView.TitleFont)).AlignLeftCenter();
			title.AddChild(new TextBlock { Text = FormatAmount(street.Pot, hand, options) }.WithFontOptions(HandPlotView.SecondaryTextFont))
				.WithMargin(12, 0, 0, 0).AlignLeftCenter();
			title.AddChild(new TextBlock { Text = street.PlayersCount.ToString() + " " + "Players".HandPlotViewLoc().ToLower() }.WithFontOptions(HandPlotView.CaptionFont))
				.WithMargin(12, 0, 0, 0).AlignLeftCenter();
			if (!string.IsNullOrEmpty(street.Board))
				title.AddChild(HandPlotView.CreateCardsView(street.Board)).WithMargin(12, 0, 0, 0).AlignLeftCenter();

			// For example, with a pot of 10, a bet of 5 shows 50% and the pot becomes 15; a raise
			// to 15 then shows 100%.
			double pot = street.Pot;
			foreach (var action in street.Actions)
			{
				var line = new TextBlock().WithMargin(0, 8, 0, 0);
				Children.Add(line);

				// A run of folds takes a single line with its count, using the singular word for
				// one player. It skips the amount logic.
				if (action is MultipleFoldsActionHandPlotInfo folds)
				{
					line.Inlines.Add(new Run(folds.FoldsCount + " " + (folds.FoldsCount == 1 ? "Player" : "Players").HandPlotViewLoc().ToLower() + " " + "Folds".HandPlotViewLoc())
						.WithFontOptions(HandPlotView.CaptionFont));
					continue;
				}

				var single = (SingleActionHandPlotInfo)action;
				line.Inlines.Add(NicknameRun(single.Nickname));
				line.Inlines.Add(new Run(" " + ActionText(single.Type)).WithFontOptions(HandPlotView.SecondaryTextFont));

				// Folds and checks carry no amount, so they neither print one nor grow the pot.
				if (single.Type != ActionTypes.Fold && single.Type != ActionTypes.Check)
				{
					line.Inlines.Add(new Run(" " + FormatAmount(single.Amount, hand, options)).WithFontOptions(HandPlotView.TextFont));
					// The percentage appears only for bets and raises, and only when the pot is
					// positive, so the division never divides by zero.
					if (options.ShowBetSizings && (single.Type == ActionTypes.Bet || single.Type == ActionTypes.Raise) && pot > 0)
						line.Inlines.Add(new Run(" (" + Math.Round(single.Amount / pot * 100).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%)")
							.WithFontOptions(HandPlotView.CaptionFont));
					pot += single.Amount;
				}

				if (single.IsAllin)
					line.Inlines.Add(new Run(" " + "And Is All-In".HandPlotViewLoc()).WithFontOptions(HandPlotView.SecondaryTextFont));
			}
		}

		Run NicknameRun(string nickname)
		{
			// Only names that are not highlighted react to clicks, and the click reports the real
			// nickname rather than the shown one.
			bool highlighted = options.HighlightedPlayer == nickname;
			var run = new Run(options.HideNicknames ? hand.GetAlternativeNickname(nickname) : nickname)
				.WithFontOptions(highlighted ? HandPlotView.HighlitedNicknameFont : HandPlotView.TextFont);
			if (!highlighted)
			{
				run.MouseLeftButtonDown += (s, e) => viewStateObserver.OnPlayerHighlighted(nickname);
				run.Cursor = Cursors.Hand;
			}
			return run;
		}

		static string ActionText(ActionTypes type)
		{
			switch (type)
			{
				case ActionTypes.Fold: return "Folds".HandPlotViewLoc();
				case ActionTypes.Check: return "Checks".HandPlotViewLoc();
				case ActionTypes.Call: return "Calls".HandPlotViewLoc();
				case ActionTypes.Bet: return "Bets".HandPlotViewLoc();
				case ActionTypes.Raise: return "Raises To".HandPlotViewLoc();
				// Any other action type falls back to its enum name in lower case, without
				// localization.
				default: return type.ToString().ToLower();
			}
		}

		/// <summary>An amount of the hand as the options show amounts: in big blinds, or in the hand's currency.</summary>
		public static string FormatAmount(double amount, HandPlotInfo hand, HandPlotOptions options)
		{
			// Big-blind units need a positive big blind; with a BBAmount of 0, the amount falls
			// back to the currency form. For example, 25 with a big blind of 2 formats 12.5
			// through RoundAmountInBb and then adds " bb".
			if (options.AmountsInBigBlinds && hand.GameType.BBAmount > 0)
				return (amount / hand.GameType.BBAmount).RoundAmountInBb().ToInvariantString() + " bb";
			return hand.Currency.ToAbbreviation() + amount.Rounded(2).ToInvariantString();
		}
	}
}
