/*
 * Event data pairing a hand and a filter with per-player results. GetBestResult ranks the results
 * by outcome and returns the first player with a hit, or else with a case, or else with an opp. It
 * returns null if none has any of these.
 */
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex
{
  public class HitedHandEventArgs : EventArgs
  {
    public ZenreVex.ParseAndProcess.Hand Hand;
    public Filter Filter;
    public List<PlayerHitResult> PlayersResults;

    public PlayerHitResult GetBestResult()
    {
      PlayerHitResult result = PlayersResults.FirstOrDefault(x => x.HitCaseOpp.Hit);
      if (result != null)
      {
        return result;
      }
      PlayerHitResult result2 = PlayersResults.FirstOrDefault(x => x.HitCaseOpp.Case);
      if (result2 != null)
      {
        return result2;
      }
      PlayerHitResult result3 = PlayersResults.FirstOrDefault(x => x.HitCaseOpp.Opp);
      if (result3 == null)
      {
        return null;
      }
      return result3;
    }
  }
}
