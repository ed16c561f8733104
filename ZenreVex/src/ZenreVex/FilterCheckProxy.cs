/*
 * Holds the data used when checking one filter as public fields: its base filter and short ids,
 * group ids, street actions, bet sizings, position, last streets, preflop range flags and mask,
 * and hand-strength settings. The only logic is IsPreflopFilter.
 */
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections;
using System.Collections.Generic;

namespace ZenreVex
{
  public class FilterCheckProxy
  {
    public Filter BaseFilter;
    public ushort BaseFilterShortId;
    public int FilterGroupId;
    public FilterGroup FilterGroup;
    public ushort FilterGroupShortId;
    public List<ushort> FilterGroupsShortIds;
    public List<ushort> BoardGroupsShortIds;
    public List<StreetInFilter> StreetActions;
    public ActionTypes? LastHerosActionTypeInFilter;
    public List<BetSizingOption> BetSizingOptions;
    public Positions PlayersPosition;
    public Streets? LastActionStreet;
    public Streets? LastHandSrengthStreet;
    public Streets? LastStreet;
    public bool RequireKnownHand;
    public bool VsHeroFilter;
    public bool IsEmptyPreflopRange;
    public bool IsJustFullPreflopRange;
    public bool IsFullPreflopRange;
    public BitArray PreflopRangeMask;
    public HandStrengthFilter HandStregthInFilter;
    public HandStrengthProxy HandStrengthProxy;
    public bool HasHandStrengthConditions;
    public bool UsesPlayersIds;

    public bool IsPreflopFilter
    {
      get
      {
        // A null LastActionStreet compares unequal to Preflop, so the property is false when no
        // street is set.
        return LastActionStreet == Streets.Preflop;
      }
    }
  }
}
