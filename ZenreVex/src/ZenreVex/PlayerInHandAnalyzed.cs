/*
 * Adds last action street, known-cards flag, per-street action stamps and a preflop cards number
 * to PlayerInHand.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex
{
  public class PlayerInHandAnalyzed : PlayerInHand
  {
    public Streets LastActionStreet;
    public bool KnownCards;
    public Dictionary<Streets,string> ActionStamps;
    public int PreflopCardsNmb;
  }
}
