/*
 * Builds showdown HUD data from a parsed hand: its board plus one seat entry for each non-hero
 * player whose pocket cards are known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using Common;

namespace ZenreVex.Hud.Entities;

public class ShowdownHudInfo
{
	public List<ShowdownSeatHudInfo> SeatInfos { get; set; }

	public string Board { get; set; }

	public Hand Hand { get; private set; }

	public static ShowdownHudInfo FromHand(Hand hand)
	{
		if (hand == null)
		{
			throw new ArgumentNullException("hand");
		}
		ShowdownHudInfo showdownHudInfo = new ShowdownHudInfo
		{
			Board = hand.Board,
			SeatInfos = (from x in hand.Players
				where !x.IsHero && x.PocketCards != null
				select x).ToList((PlayerInHand x) => ShowdownSeatHudInfo.FromPlayer(x)),
			Hand = hand
		};
		// Returns null rather than an empty object when no opponent showed cards, so there is
		// nothing to display.
		if (showdownHudInfo.SeatInfos.Count == 0)
		{
			return null;
		}
		return showdownHudInfo;
	}
}
