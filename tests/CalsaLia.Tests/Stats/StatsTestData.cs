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
    /// <summary>
    /// This class owns the registrations that every stats test depends on.
    /// </summary>
    internal static class StatsTestData
    {
        static StatsTestData()
        {
            // The short ids of filters and groups are kept in the database; the first commit's test repositories give the id itself.
            Workflow.RegisterInstance<FilterIdRepository>(new FilterIdRepositoryForTests());
            Workflow.RegisterInstance<FilterGroupsIdRepository>(new FilterGroupsIdRepositoryForTests());
            ProtoUnderMono.AddByMembers(typeof(ActionInFilter));
        }

        /// <summary>
        /// This method has no body. A call to it runs the static constructor, so the repositories
        /// are registered before a test builds a filter.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>A hand processed as the import does it; every player counts as a fish (RegHelper_EveryoneFish).</summary>
        public static Hand Parse(string hh) => Hand.FromHandHistoryOrThrow(hh, null, new RegHelper_EveryoneFish());

        /// <summary>
        /// This is found by name through reflection. If the converter's method is renamed,
        /// GetMethod returns null and every Proxy call fails. If its parameters change, Invoke
        /// throws.
        /// </summary>
        private static readonly MethodInfo StreetActionProxy =
            typeof(FilterCheckProxyConverter).GetMethod("GetStreetActionProxy", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The check proxy of a filter, as FilterCheckProxyConverter.Convert makes it (its streets through the
        /// converter's own GetStreetActionProxy, its hand strength card through HandStrengthCard.GetHandStrengthProxy). Convert itself cannot run under Mono: it reads ConfigPostflopDiagram,
        /// whose static Brush field needs WPF.
        /// </summary>
        public static FilterCheckProxy Proxy(Filter filter)
        {
            var converter = new FilterCheckProxyConverter();
            var lastActionStreet = filter.GetLastActionsStreet();
            // The defaults are a full preflop range, no filter or board groups, and
            // PlayersPosition as the OR of every Positions value, so every position is allowed
            // until it is narrowed below.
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
                BetSizingOptions = filter.GetBetSizingOptions(),
                PlayersPosition = (Positions)Enum.GetValues(typeof(Positions)).Cast<int>().Aggregate(0, (a, b) => a | b),
            };
            var handStrength = filter.HandStregth;
            // This runs only for a preflop range narrower than full or a non-empty hand strength
            // card. Otherwise the defaults above stand.
            if (!handStrength.IsFullPreflopRange || !handStrength.Card.IsEmpty)
            {
                // the converter's hand strength part: a preflop range, a hand strength card
                proxy.LastHandSrengthStreet = handStrength.Card.LastStreet();
                // LastStreet is the later of the last action street and the card's last street.
                proxy.LastStreet = StreetsHelper.MaxStreet(proxy.LastActionStreet, proxy.LastHandSrengthStreet);
                proxy.IsEmptyPreflopRange = !handStrength.PreflopRange.Contains(true);
                proxy.HandStrengthProxy = handStrength.Card.GetHandStrengthProxy();
                proxy.IsJustFullPreflopRange = handStrength.IsFullPreflopRange && string.IsNullOrEmpty(proxy.HandStrengthProxy?.Exression);
                proxy.IsFullPreflopRange = handStrength.IsFullPreflopRange;
                proxy.PreflopRangeMask = handStrength.PreflopRange.ToBitArray();
                // && binds tighter than ||, so this reads: (a narrowed, non-empty range) or (an
                // expression that needs known cards).
                proxy.RequireKnownHand = !handStrength.IsFullPreflopRange && !proxy.IsEmptyPreflopRange ||
                                         !string.IsNullOrEmpty(proxy.HandStrengthProxy?.Exression) && proxy.HandStrengthProxy.RequiresKnowCards;
                proxy.HasHandStrengthConditions = !proxy.IsEmptyPreflopRange && !proxy.IsFullPreflopRange ||
                                                  proxy.HandStrengthProxy != null && !handStrength.Card.IsEmpty &&
                                                  (!string.IsNullOrEmpty(proxy.HandStrengthProxy.Exression) || !proxy.IsEmptyPreflopRange);
            }
            // Only with a single preflop action row, each player's action ANDs its positions in.
            // The proxy then keeps the positions that all of them allow. With several rows every
            // position stays.
            if (!filter.HasMultiplePreflopActionRows())
                foreach (var action in filter.GetAllActions().Where(x => x.IsPlayersAction))
                    proxy.PlayersPosition &= action.Positions;
            return proxy;
        }
    }
}
