/*
 * Copies one player's seat number, pocket cards, all-in win chance and nickname into a HUD entry,
 * and throws on a null player.
 */
using System;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud.Entities;

public class ShowdownSeatHudInfo
{
	public int SeatNmb { get; set; }

	public PocketCards Cards { get; set; }

	/// <summary>
	/// Nullable, copied unchanged from WinAllInChance.
	/// </summary>
	public double? AllinEquity { get; set; }

	public string Nickname { get; private set; }

	public static ShowdownSeatHudInfo FromPlayer(PlayerInHand player)
	{
		if (player == null)
		{
			throw new ArgumentNullException("player");
		}
		return new ShowdownSeatHudInfo
		{
			SeatNmb = player.SeatNmb,
			Cards = player.PocketCards,
			AllinEquity = player.WinAllInChance,
			Nickname = player.Nickname
		};
	}
}
