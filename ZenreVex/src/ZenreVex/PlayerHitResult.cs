/*
 * Holds one player's nickname, hit/case/opp outcome and filter group ids.
 */
using ZenreVex.DataModel;
using System.Collections.Generic;

namespace ZenreVex
{
  public class PlayerHitResult
  {
    public string Nickname;
    public HitCaseOpp HitCaseOpp;
    public List<int> ListFilterGroups;
  }
}
