/*
 * Maps a blind's fold, call or raise against a button steal to its required stats. It returns
 * either a whole set covering both blinds or the single BB or SB stat. Any other action type
 * throws InvalidOperationException naming that action.
 */
using ZenreVex.Poker;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
  public static class RequiredStatsHelper
  {
    /// <summary>
    /// A shared static instance; the ReadOnlyCollection wrapper exposes no add or remove, so every
    /// caller sees the same fixed entries.
    /// </summary>
    public static readonly ReadOnlyCollection<RequiredStats> FoldToStealStats = new ReadOnlyCollection<RequiredStats>(
      new[] 
      {
        RequiredStats.FoldToStealBBvsBTN,
        RequiredStats.FoldToStealSBvsBTN,
      });

    // the call odds are counted with the small blind's fold (BlindsToStealBbSbViewLogical), so the folds are asked for too
    public static readonly ReadOnlyCollection<RequiredStats> CallToStealStats = new ReadOnlyCollection<RequiredStats>(
      new[]
      {
        RequiredStats.CallToStealBBvsBTN,
        RequiredStats.CallToStealSBvsBTN,
        RequiredStats.FoldToStealBBvsBTN,
        RequiredStats.FoldToStealSBvsBTN,
      });

    public static readonly ReadOnlyCollection<RequiredStats> RaiseToStealStats = new ReadOnlyCollection<RequiredStats>(
      new[]
      {
        RequiredStats.RaiseToStealBBvsBTN,
        RequiredStats.RaiseToStealSBvsBTN,
      });

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ReadOnlyCollection<RequiredStats> GetBlindsVsStealStats(ActionTypes actionType)
    {
      // Returns the shared collections themselves rather than new ones, so repeated calls for one
      // action give the same instance.
      switch (actionType)
      {
        case ActionTypes.Fold: return FoldToStealStats;
        case ActionTypes.Call: return CallToStealStats;
        case ActionTypes.Raise: return RaiseToStealStats;
        default:
          throw new InvalidOperationException("No blinds vs steal stats for action " + actionType);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RequiredStats GetBlindsVsStealBbStat(ActionTypes actionType)
    {
      // Picks the big blind entry of each pair used in the sets above; for example, Call gives
      // CallToStealBBvsBTN.
      switch (actionType)
      {
        case ActionTypes.Fold: return RequiredStats.FoldToStealBBvsBTN;
        case ActionTypes.Call: return RequiredStats.CallToStealBBvsBTN;
        case ActionTypes.Raise: return RequiredStats.RaiseToStealBBvsBTN;
        default:
          throw new InvalidOperationException("No blinds vs steal BB for action " + actionType);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static RequiredStats GetBlindsVsStealSbStat(ActionTypes actionType)
    {
      // Mirrors the BB lookup for the small blind; for example, Raise gives RaiseToStealSBvsBTN.
      switch (actionType)
      {
        case ActionTypes.Fold: return RequiredStats.FoldToStealSBvsBTN;
        case ActionTypes.Call: return RequiredStats.CallToStealSBvsBTN;
        case ActionTypes.Raise: return RequiredStats.RaiseToStealSBvsBTN;
        default:
          throw new InvalidOperationException("No blinds vs steal SB for action " + actionType);
      }
    }
  }
}
