using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using ZenreVex;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Stats
{
    internal static class StatsTestData
    {
        static StatsTestData()
        {
            // The short ids of filters and groups are kept in the database; the first commit's test repositories give the id itself.
            Workflow.RegisterInstance<FilterIdRepository>(new FilterIdRepositoryForTests());
            Workflow.RegisterInstance<FilterGroupsIdRepository>(new FilterGroupsIdRepositoryForTests());
            ProtoUnderMono.AddByMembers(typeof(ActionInFilter));
        }

        public static void Init()
        {
        }

        /// <summary>A hand processed as the import does it; every player counts as a fish (RegHelper_EveryoneFish).</summary>
        public static Hand Parse(string hh) => Hand.FromHandHistoryOrThrow(hh, null, new RegHelper_EveryoneFish());

        private static readonly MethodInfo StreetActionProxy =
            typeof(FilterCheckProxyConverter).GetMethod("GetStreetActionProxy", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The check proxy of an actions-only filter, as FilterCheckProxyConverter.Convert makes it (its streets through
        /// the converter's own GetStreetActionProxy). Convert itself cannot run under Mono: it reads ConfigPostflopDiagram,
        /// whose static Brush field needs WPF.
        /// </summary>
        public static FilterCheckProxy Proxy(Filter filter)
        {
            var converter = new FilterCheckProxyConverter();
            var lastActionStreet = filter.GetLastActionsStreet();
            var proxy = new FilterCheckProxy
            {
                BaseFilter = filter,
                BaseFilterShortId = filter.Id.GetFilterShortId(),
                LastActionStreet = lastActionStreet,
                LastStreet = lastActionStreet,
                VsHeroFilter = filter.IsVsHeroFilter(),
                IsFullPreflopRange = true,
                IsJustFullPreflopRange = true,
                StreetActions = filter.StreetsSorted()
                    .Select(s => (StreetInFilter)StreetActionProxy.Invoke(converter, new object[] { s, lastActionStreet == s.Street, filter }))
                    .ToList(),
                LastHerosActionTypeInFilter = filter.GetLastPlayersAction(),
                FilterGroupsShortIds = new List<ushort>(),
                BoardGroupsShortIds = new List<ushort>(),
                BetSizingOptions = new List<BetSizingOption>(),
                PlayersPosition = (Positions)Enum.GetValues(typeof(Positions)).Cast<int>().Aggregate(0, (a, b) => a | b),
            };
            var handStrength = filter.HandStregth;
            if (!handStrength.IsFullPreflopRange)
            {
                // the converter's hand strength part, for a filter of a preflop range and no hand strength card
                proxy.IsEmptyPreflopRange = !handStrength.PreflopRange.Contains(true);
                proxy.IsFullPreflopRange = proxy.IsJustFullPreflopRange = false;
                proxy.PreflopRangeMask = handStrength.PreflopRange.ToBitArray();
                proxy.HandStrengthProxy = handStrength.Card.GetHandStrengthProxy();
                proxy.RequireKnownHand = !proxy.IsEmptyPreflopRange;
                proxy.HasHandStrengthConditions = !proxy.IsEmptyPreflopRange;
            }
            if (!filter.HasMultiplePreflopActionRows())
                foreach (var action in filter.GetAllActions().Where(x => x.IsPlayersAction))
                    proxy.PlayersPosition &= action.Positions;
            return proxy;
        }
    }
}
