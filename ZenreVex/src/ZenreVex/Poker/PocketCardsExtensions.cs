/*
 * Declares the PocketCardsExtensions class, which has no members.
 */
namespace ZenreVex.Poker
{
	public class PocketCardsExtensions
	{
	}
}
