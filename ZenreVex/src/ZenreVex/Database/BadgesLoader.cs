/*
 * Works out which badges a player earns in one game type by evaluating each badge's statistical
 * expression against that player's stat data for the game type. The stats cache and badge
 * repository are fetched once in the static constructor and shared by every instance. LoadItem
 * returns the ids of badges whose expression yields true, or an empty list when the player has no
 * data.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Database
{
  public class BadgesLoader : IItemLoader<PlayerGameTypeId, List<int>>
  {
    private static PsdCache psdCache;
    private static ZenreVex.Common.Repository<Badge> badgeRepository;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<int> LoadItem(PlayerGameTypeId player)
    {
      GameTypeStatData data = psdCache.GetPsd(player.Player)?.GetGameTypeDataFull(player.GameTypeId);
      List<int> intList = new List<int>();
      if (data == null)
        return intList;
      foreach (Badge badge in badgeRepository.ListObjects.Where<Badge>(x => x.StatisticalExpression?.Value != null))
      {
        try
        {
          // An expression that throws, or that yields anything other than true, leaves the badge
          // out and the loop moves on.
          object obj = ExpressionHelper.Evaluate(badge.StatisticalExpression, data);
          if (obj is bool && (bool) obj)
            intList.Add(badge.Id);
        }
        catch (Exception)
        {
        }
      }
      return intList;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public BadgesLoader()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static BadgesLoader()
    {
      psdCache = Workflow.Get<PsdCache>();
      badgeRepository = Workflow.Get<ZenreVex.Common.Repository<Badge>>();
    }
  }
}
