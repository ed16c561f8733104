/*
 * Maps each supported RequiredStats value to a StatBuilder chain. Each chain describes a villain's
 * raise from the button as the first non-fold action, followed by the player folding, calling or
 * raising from the small or big blind. Six such combinations are covered, and any other value
 * throws.
 */
using System;
using ZenreVex.Model;
using ZenreVex.Poker;
using JetBrains.Annotations;
using Microsoft.ApplicationInsights.DataContracts;

namespace ZenreVex.Model
{
    public class RequiredStatsBuilder
    {
        /// <summary>
        /// Вернет статделасс заранее по составленному фильтру
        /// </summary>
        public static StatBuilder Build(RequiredStats stat)
        {
            // The case name spells out its chain: FoldToStealBBvsBTN pairs the button raise with
            // PlayerFolds.FromBB. A new stat needs its own case here, or Build throws
            // NotImplementedException for it.
            switch (stat)
            {
                case RequiredStats.FoldToStealBBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerFolds.FromBB;
                case RequiredStats.FoldToStealSBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerFolds.FromSB;
                case RequiredStats.CallToStealBBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerCalls.FromBB;
                case RequiredStats.CallToStealSBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerCalls.FromSB;
                case RequiredStats.RaiseToStealBBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerRaises.FromBB;
                case RequiredStats.RaiseToStealSBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerRaises.FromSB;
                default:
                    throw new NotImplementedException(
                        $"Building required stat {stat} is not implemented");
            }
        }
    }
}
