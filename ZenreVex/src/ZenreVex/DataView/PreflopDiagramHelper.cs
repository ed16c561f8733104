/*
 * Helpers for the 13x13 preflop grid, where the cell number is row * 13 + column and index 0 is
 * the ace. Pairs lie on the diagonal, suited hands above it (row < column) and offsuit hands below
 * it. The helpers convert between cell numbers, row and column, and names like "AKs", and give
 * each cell's combination count. They also attach the grid-line and rank-marker adorners to a
 * diagram control.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public static class PreflopDiagramHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetAdorners(
			FrameworkElement diagramControl,
			PreflopDiagramSize size)
		{
			// The layer is null when no adorner layer is found above the control; in that case
			// nothing is added or removed.
			AdornerLayer al = AdornerLayer.GetAdornerLayer(diagramControl);

			if (al != null)
			{
				// Old adorners of both types are removed first, so repeated calls replace them
				// rather than stack them.
				diagramControl.RemoveAdornersByType(typeof(PreflopDiagramT5Lines));
				diagramControl.RemoveAdornersByType(typeof(PreflopDiagramCardsMarkers));

				if (size.ShowGridLines)
					al.Add(new PreflopDiagramT5Lines(diagramControl));

				if (size.ShowCardMarkers)
					al.Add(new PreflopDiagramCardsMarkers(diagramControl));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ToPreflopCellAbbr(this int cellNmb)
		{
			// Example: cell 13 gives row 1 and column 0, which becomes "AKo".
			int row = cellNmb / 13;
			int col = cellNmb % 13;
			return ToPreflopCellAbbr(row, col);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ToPreflopCellAbbr(int row, int col)
		{
			const string r = "23456789TJQKA";
			var card1 = "";
			var card2 = "";
			var suited = "";

			if (row == col)
			{
				// Because r runs upward from 2, 12 - index maps grid index 0 to 'A'.
				card1 = r[12 - col].ToString(CultureInfo.InvariantCulture);
				card2 = card1;
			}
			else
			{
				if (row > col)
				{
					card1 = r[12 - col].ToString(CultureInfo.InvariantCulture);
					card2 = r[12 - row].ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					card1 = r[12 - row].ToString(CultureInfo.InvariantCulture);
					card2 = r[12 - col].ToString(CultureInfo.InvariantCulture);
				}

				suited = "s";
				// Below the diagonal is offsuit. Example: row 0, column 1 gives "AKs".
				if (row > col)
					suited = "o";
			}

			return card1 + card2 + suited;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetCellNmb(string cards)
		{
			PocketCards pc = new PocketCards(cards);
			return pc.GetPreflopCellNmb();
		}

		public static List<char> Suits = new List<char>
		{
			's',
			'c',
			'h',
			'd'
		};

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetCellNmbFromAJs(string cards)
		{
			// The higher rank must come first. "AKs" maps to row 0, column 1, giving cell 1; "AKo"
			// swaps them to give cell 13; "AA" does not end in 's', so it gives cell 0.
			const string r = "AKQJT98765432";
			bool suited = cards.EndsWith("s");
			int firstCard = r.IndexOf(cards[0]);
			int secondCard = r.IndexOf(cards[1]);

			if (suited)
				return GetCellNmb(firstCard, secondCard);
			return GetCellNmb(secondCard, firstCard);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetCellNmb(int row, int column)
		{
			return row * 13 + column;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetCellWeight(int cellNmb)
		{
			int row = cellNmb / 13;
			int column = cellNmb % 13;

			// These are combination counts: 6 for a pair, 4 for suited, 12 for offsuit.
			if (row == column)
				return 6;

			if (row < column)
				return 4;

			if (row > column)
				return 12;

			throw new ArgumentException(cellNmb.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetColumn(int cellNmb)
		{
			return cellNmb % 13;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetRow(int cellNmb)
		{
			return cellNmb / 13;
		}
	}
}
