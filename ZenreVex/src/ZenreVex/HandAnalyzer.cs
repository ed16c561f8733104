/*
 * Decides, for one parsed hand, which players match a filter built from hand options, per-street
 * action sequences, a preflop range and hand-strength conditions. Both entry points first try to
 * reject the whole hand cheaply: street limits, known-card requirements, hand options, street
 * details, and a lookup of the filter's action hashes in _hittedCasesCache. Only a hand that
 * survives is walked player by player through CheckExpressionActionsForHand, street after street.
 * A list of nickname-to-ID bindings is shared across those streets, so a numbered player stays the
 * same person. CheckCases returns matching nicknames, while CheckFilterExtraData grades each
 * player into three flags, which CheckFilter returns on their own.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex
{
    public partial class HandAnalyzer
    {
        /// <summary>
        /// The hand every check reads; the methods here only read from it and never assign it.
        /// </summary>
        private Hand _hand;
        /// <summary>
        /// Evaluates hand-strength expressions for a named player. It is consulted only after that
        /// player's actions have already matched.
        /// </summary>
        private HandStrengthAnalyzer _handStrengthAnalyzer;
        /// <summary>
        /// Per street, maps an action hash to the candidate sequences found in the hand. Each
        /// sequence is an ordered list of ActionInHand aligned by index with the actions of a
        /// filter row that has that hash. The street lookups use the indexer, which throws
        /// KeyNotFoundException for a missing street, so every street a filter can name must have
        /// an entry before any check runs.
        /// </summary>
        private Dictionary<Streets, Dictionary<string, List<List<ActionInHand>>>> _hittedCasesCache;
        /// <summary>
        /// Hero seat flags, read only by the HeroOnBb, HeroOnSB and HeroOnSBOrBB hand options.
        /// Nothing here assigns them, so they must hold their values before filters are checked.
        /// </summary>
        private bool IsHeroOnBB;
        private bool IsHeroOnSB;
        private bool IsHeroOnBBorSBOnPreflop;
        /// <summary>
        /// Tells whether a player's stats fall in given ranges for the hand's room and game type.
        /// When it is null, stat-range conditions on filter actions are skipped entirely.
        /// </summary>
        private IActionHitsStatRanges _statRangesProxy;

        public bool IsHeroInHand;
        /// <summary>
        /// Compared by nickname in the IsHeroByNickname and IsNotHeroByNickname action parameters.
        /// When it is null the compared value is null, so IsHeroByNickname fails and
        /// IsNotHeroByNickname passes for any action whose nickname is set.
        /// </summary>
        public PlayerInHand HeroPlayer;

        /// <summary>
        /// Returns the nicknames of players who match the filter, or null when the hand is rejected
        /// or nobody matches; callers get null, never an empty list. Unlike CheckFilterExtraData,
        /// it ignores opponent-only matches on the last street. It also requires a player's last
        /// seen street to reach filter.LastStreet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<String> CheckCases(FilterCheckProxy filter)
        {
            try
            {
                // Hand-level gates, each cheaper than any per-player work. A filter with action
                // streets needs a hand past its initial state whose actions reach that street. A
                // hand-strength street beyond the hand's last street cannot be judged. Known cards
                // are needed when required, and vs-hero filters also accept dynamic hands.
                if ((filter.LastActionStreet == null ||
                    (!_hand.IsInInitialState && filter.LastActionStreet <= _hand.LastStreetWithAction)) &&
                    !(filter.LastHandSrengthStreet > _hand.LastStreet) &&
                    (_hand.HasKnownCards || !filter.RequireKnownHand) &&
                    (!filter.VsHeroFilter || _hand.HasKnownCards || _hand.IsDynamic))
                {
                    // Hand options such as blinds, ante and straddle decide for the hand as a
                    // whole, so a failure returns before any street or player is examined.
                    if (!CheckHandForFilterWithHandOptions(_hand, filter.BaseFilter.HandOptions))
                        return null;

                    // Cheap pre-check per street. If no hash of this street's wanted sequences
                    // occurs in the cache, no player can match, so the hand is dropped without
                    // walking the players.
                    foreach (var streetInFilter in filter.StreetActions)
                    {
                        if (streetInFilter.HasAction)
                        {
                            // Street details limit the street's starting pot and player count; a
                            // mismatch drops the hand regardless of who acted.
                            if (streetInFilter.StreetDetails != null && !CheckHandForStreetDetails(streetInFilter.StreetDetails, streetInFilter.Street))
                                return null;

                            // Throws when the cache has no entry for this street.
                            var subs = _hittedCasesCache[streetInFilter.Street];
                            if (!streetInFilter.HitActionHashes.Any(subs.ContainsKey))
                                return null;
                        }
                    }

                    var result = new List<string>();
                    // Per-player gates: the player must have seen and acted on the filter's last
                    // streets and have known cards when those are required. The player must also
                    // sit in a position whose bit is set in the PlayersPosition mask.
                    foreach (var player in _hand.Players)
                    {
                        if ((filter.LastStreet == null || player.LastSeenStreet >= filter.LastStreet) &&
                            (filter.LastActionStreet == null || player.LastActionStreet >= filter.LastActionStreet) &&
                            (player.IsCardsKnown || !filter.RequireKnownHand) &&
                            (filter.PlayersPosition & player.Position) != 0)
                        {
                            var hitFilter = false;
                            // Used here only as the target of the HitedAction out argument;
                            // CheckCases returns nicknames, not this object.
                            var checkFilterResult = new CheckFilterResult {PlayerInHand = player};

                            // With action streets, every street that has actions must match for
                            // this player, and the first miss stops the loop with hitFilter false.
                            // If no street has HasAction, hitFilter also stays false and the
                            // player is not added.
                            if (filter.LastActionStreet != null)
                            {
                                // Starts empty for each player and is shared across that player's
                                // streets. This way an ID bound to a nickname on one street must
                                // map to the same nickname on later streets.
                                var nicknameIds = new List<NicknameId>();
                                foreach (var filterStreetAction in filter.StreetActions)
                                {
                                    if (filterStreetAction.HasAction)
                                    {
                                        var streetData = _hand.GetStreetData(filterStreetAction.Street);
                                        var subs = _hittedCasesCache[filterStreetAction.Street];

                                        hitFilter = CheckExpressionActionsForHand(filterStreetAction.ActionsCase, streetData,
                                            filterStreetAction.Street, player.Nickname, subs, out checkFilterResult.HitedAction, nicknameIds, filter);

                                        if (!hitFilter)
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // No action conditions: passing the seat gates is enough, so only
                                // the range and strength checks remain.
                                hitFilter = true;
                            }

                            if (hitFilter)
                            {
                                // Checks run in increasing cost. With no strength conditions, or
                                // with just a full preflop range, the action match alone decides.
                                if (filter.IsJustFullPreflopRange || !filter.HasHandStrengthConditions)
                                {
                                    result.Add(player.Nickname);
                                    continue;
                                }

                                // An empty or full range does not constrain the cards, so cards
                                // need not be known at this step. Only the hand-strength
                                // expression, when one exists, is evaluated.
                                if (filter.IsEmptyPreflopRange || filter.IsFullPreflopRange)
                                {
                                    if (filter.HandStrengthProxy?.Exression == null || _handStrengthAnalyzer.HitsCase(filter.HandStrengthProxy, player.Nickname))
                                    {
                                        result.Add(player.Nickname);
                                    }
                                    continue;
                                }

                                // A specific range needs known cards and a PreflopCardsNmb in
                                // [0,169) before it indexes PreflopRangeMask. A player outside
                                // that window is simply left out, and the strength expression is
                                // evaluated only after the range passes.
                                if (player.IsCardsKnown && player.PreflopCardsNmb >= 0 && player.PreflopCardsNmb < 169 &&
                                    filter.PreflopRangeMask[player.PreflopCardsNmb] &&
                                    (filter.HandStrengthProxy?.Exression == null || _handStrengthAnalyzer.HitsCase(filter.HandStrengthProxy, player.Nickname)))
                                {
                                    result.Add(player.Nickname);
                                }
                            }
                        }
                    }

                    // An empty result is turned into null, the same value used for a rejected
                    // hand.
                    return result.Count > 0 ? result : null;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Wraps the failure together with the filter and the hand, and passes the original
                // exception to the wrapper. The original exception is logged under a unique key,
                // and then the wrapper is thrown.
                var exception = new CheckFilterException("Error while checking filter in CheckCases",
                    filter.BaseFilter, _hand, ex);
                LogSessions.Main.LogExceptionUnique("in CheckCases", ex);
                throw exception;
            }
        }

        /// <summary>
        /// Makes the same decision as CheckFilterExtraData and keeps only the HitCaseOpp flags for
        /// each nickname. A null result stays null; otherwise ToDictionary builds a new dictionary
        /// for the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, HitCaseOpp> CheckFilter(FilterCheckProxy filter, IEnumerable<PlayerInHand> playersToCheck = null)
        {
            var info = CheckFilterExtraData(filter, playersToCheck);
            if (info == null)
                return null;
            
            return info.ToDictionary(kv => kv.Key, kv => kv.Value.HitCaseOpp);
        }

        /// <summary>
        /// Grades each player instead of giving a yes or no. A player may match the wanted action
        /// rows, or, on the filter's last street only, match just the opponent rows, which still
        /// counts as an opportunity. Returns nickname to result for every player recorded, or null
        /// when the hand is rejected or nobody is recorded. A null playersToCheck means all players
        /// in the hand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, CheckFilterResult> CheckFilterExtraData(FilterCheckProxy filter, IEnumerable<PlayerInHand> playersToCheck = null)
        {
            try
            {
                // Same hand-level gates as CheckCases, except that a hand in its initial state is
                // not rejected here.
                if ((filter.LastActionStreet == null ||
                     filter.LastActionStreet <= _hand.LastStreetWithAction) &&
                    !(filter.LastHandSrengthStreet > _hand.LastStreet) &&
                    (_hand.HasKnownCards || !filter.RequireKnownHand) &&
                    (!filter.VsHeroFilter || _hand.HasKnownCards || _hand.IsDynamic))
                {
                    if (!CheckHandForFilterWithHandOptions(_hand, filter.BaseFilter.HandOptions))
                        return null;

                    // Declared outside the loop because its value is read again in the player
                    // loop. It is reset for each street with actions, so afterwards it holds the
                    // result of the last such street in StreetActions order.
                    bool hasHitActions = false;
                    foreach (var streetInFilter in filter.StreetActions)
                    {
                        if (streetInFilter.HasAction)
                        {
                            hasHitActions = false;

                            // Becomes true only on a last street whose case hashes all miss. It
                            // lets the hand survive when opponent sequences are present instead.
                            bool hasHitNoOppActions = false;
                            if (streetInFilter.StreetDetails != null && !CheckHandForStreetDetails(streetInFilter.StreetDetails, streetInFilter.Street))
                                return null;

                            var subs = _hittedCasesCache[streetInFilter.Street];
                            for (int i = 0; i < streetInFilter.HitActionHashes.Count; i++)
                            {
                                if (subs.ContainsKey(streetInFilter.HitActionHashes[i]))
                                {
                                    hasHitActions = true;
                                    break;
                                }
                            }

                            // On the last street, an opponent-side hash can stand in for a missing
                            // case hash, unless the filter marks opponent checks as not required.
                            if (streetInFilter.IsLastStreet && !hasHitActions && !streetInFilter.CheckOppsIsNotRequired)
                            {
                                for (int i = 0; i < streetInFilter.OppActionHashes.Count; i++)
                                {
                                    if (subs.ContainsKey(streetInFilter.OppActionHashes[i]))
                                    {
                                        hasHitNoOppActions = true;
                                        break;
                                    }
                                }
                            }

                            // Every street with actions needs a case-hash hit, and only the last
                            // street may pass with an opponent-hash hit instead. Example: the
                            // preflop case hash is present, and the flop is the last street with
                            // no case hash but an opponent hash: the hand continues with
                            // hasHitActions false.
                            if (!hasHitActions && !(streetInFilter.IsLastStreet && hasHitNoOppActions))
                                return null;
                        }
                    }

                    // Callers may narrow the check to chosen players; the hand's player list is
                    // the default.
                    var players = playersToCheck ?? _hand.Players;
                    var result = new Dictionary<string, CheckFilterResult>();
                    foreach (var player in players)
                    {
                        // Player gate: here the player's LastActionStreet is compared with
                        // filter.LastStreet, whereas CheckCases uses LastSeenStreet for that bound
                        // and adds a separate LastActionStreet test.
                        if ((filter.LastStreet == null || player.LastActionStreet >= filter.LastStreet) &&
                            (player.IsCardsKnown || !filter.RequireKnownHand) &&
                            (filter.PlayersPosition & player.Position) != 0)
                        {
                            bool hitHero = false;
                            bool hitOpp = false;
                            var checkFilterResult = new CheckFilterResult {PlayerInHand = player};

                            if (filter.LastActionStreet != null)
                            {
                                // Shared across this player's streets so that player-ID bindings
                                // carry from one street to the next; see
                                // CheckExpressionActionsForHand.
                                var nicknameIds = new List<NicknameId>();
                                foreach (var filterStreetAction in filter.StreetActions)
                                {
                                    if (filterStreetAction.HasAction)
                                    {
                                        // When the last street had no case hash in the cache, its
                                        // case rows are not evaluated and hitHero is set false.
                                        // Only the opponent rows can then give this player an
                                        // opportunity.
                                        if (hasHitActions || !filterStreetAction.IsLastStreet)
                                        {
                                            var streetData = _hand.GetStreetData(filterStreetAction.Street);
                                            var subs = _hittedCasesCache[filterStreetAction.Street];

                                            hitHero = CheckExpressionActionsForHand(filterStreetAction.ActionsCase, streetData,
                                                filterStreetAction.Street, player.Nickname, subs, out checkFilterResult.HitedAction, nicknameIds, filter);
                                        }
                                        else
                                        {
                                            hitHero = false;
                                        }

                                        // Opponent rows are tried only on the last street, after
                                        // the case rows miss. Both calls write the same
                                        // HitedAction slot, so after an opponent check it holds
                                        // the action last examined by that check.
                                        if (!hitHero && filterStreetAction.IsLastStreet && !filterStreetAction.CheckOppsIsNotRequired)
                                        {
                                            var streetData = _hand.GetStreetData(filterStreetAction.Street);
                                            var subs = _hittedCasesCache[filterStreetAction.Street];

                                            hitOpp = CheckExpressionActionsForHand(filterStreetAction.ActionsOpp, streetData,
                                                filterStreetAction.Street, player.Nickname, subs, out checkFilterResult.HitedAction, nicknameIds, filter);
                                        }

                                        // Stops at a missed earlier street, because the sequence
                                        // is already broken, or at a hit on the last street, where
                                        // the opponent check is not needed. A hit on an earlier
                                        // street moves on to the next street.
                                        if ((!hitHero && !filterStreetAction.IsLastStreet) || (hitHero && filterStreetAction.IsLastStreet))
                                            break;
                                    }
                                }

                                // A case match is also an opportunity, so hitOpp covers both
                                // outcomes, while hitHero alone marks the wanted action.
                                hitOpp |= hitHero;
                            }
                            else
                            {
                                // No action conditions: every player who passed the seat gates
                                // counts both as a hit and as an opportunity.
                                hitHero = true;
                                hitOpp = true;
                            }

                            if (hitHero || hitOpp)
                            {
                                // Without strength conditions, the first flag needs hitHero plus
                                // either known cards or an empty range, the second is hitHero and
                                // the third is hitOpp. Example: unknown cards, a specific range
                                // and hitHero true give false, true, true.
                                if (filter.IsJustFullPreflopRange || !filter.HasHandStrengthConditions)
                                {
                                    checkFilterResult.HitCaseOpp = new HitCaseOpp((player.IsCardsKnown || filter.IsEmptyPreflopRange) && hitHero, hitHero, hitOpp);
                                    result.Add(player.Nickname, checkFilterResult);
                                    continue;
                                }

                                // Range grading, each level looser than the one before. Hit needs
                                // the cards in range, or an empty range. Case also passes a full
                                // range whatever the cards. Opp only needs the range to be empty
                                // or full, or the cards to be known. Example: known cards outside
                                // a specific range give Hit false, Case false, Opp true.
                                var handStrengthCheck = new HitCaseOpp
                                {
                                    Hit = filter.IsEmptyPreflopRange || (player.IsCardsKnown && (filter.IsFullPreflopRange ||
                                        filter.PreflopRangeMask[player.PreflopCardsNmb])),
                                    Case = filter.IsEmptyPreflopRange || filter.IsFullPreflopRange || (player.IsCardsKnown &&
                                        filter.PreflopRangeMask[player.PreflopCardsNmb]),
                                    Opp = filter.IsEmptyPreflopRange || filter.IsFullPreflopRange || player.IsCardsKnown
                                };

                                // A player without a range opportunity is dropped even when their
                                // actions matched.
                                if (handStrengthCheck.Opp)
                                {
                                    // Without a strength expression, strength counts as both hit
                                    // and opportunity, leaving the decision to the range and
                                    // action flags.
                                    var caseOpp = filter.HandStrengthProxy != null && filter.HandStrengthProxy.Exression != null
                                        ? _handStrengthAnalyzer.CheckHandForFilter(filter.HandStrengthProxy, player.Nickname)
                                        : new CaseOpp {Case = true, Opp = true};

                                    // For a specific range, cards outside the mask clear the
                                    // strength case, so the final case needs both the strength and
                                    // the range to agree.
                                    if (!filter.IsFullPreflopRange && !filter.IsEmptyPreflopRange)
                                    {
                                        if (!player.IsCardsKnown)
                                            continue;

                                        caseOpp.Case &= filter.PreflopRangeMask[player.PreflopCardsNmb];
                                    }

                                    // A player is recorded only if the strength check reports an
                                    // opportunity. The hit and case flags each also require
                                    // hitHero, while the opportunity flag comes from the range
                                    // grading, not from hitOpp.
                                    if (caseOpp.Opp)
                                    {
                                        // Example: hitHero true, known cards in range, and
                                        // strength giving Case false and Opp true produce false,
                                        // false, true, so the player counts as an opportunity
                                        // only. With hitHero false but hitOpp true, the first two
                                        // flags are false as well.
                                        checkFilterResult.HitCaseOpp = new HitCaseOpp((hitHero && caseOpp.Case && handStrengthCheck.Hit), hitHero && caseOpp.Case && handStrengthCheck.Case, handStrengthCheck.Opp);
                                        result.Add(player.Nickname, checkFilterResult);
                                    }
                                }
                            }
                        }
                    }

                    // An empty result becomes null, as in CheckCases.
                    return result.Count > 0 ? result : null;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Here the wrapper, not the inner exception, is logged before it is rethrown.
                var exception = new CheckFilterException("Error while CheckFilterExtraData",
                    filter.BaseFilter, _hand, ex);
                LogSessions.Main.LogExceptionUnique("in CheckFilterExtraData", exception);
                throw exception;
            }
        }

        /// <summary>
        /// Checks a street's starting pot in big blinds and its active player count against the
        /// filter's ranges. Both must hold, and a null details object accepts any street.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CheckHandForStreetDetails(StreetDetails streetDetails, Streets street)
        {
            if (streetDetails == null)
                return true;

            var streetData = _hand.GetStreetData(street);

            if (streetDetails.InitialPotRange.Contains(streetData.InitialPotInBB) && streetDetails.InitialPlayersCountRange.Contains(streetData.ActivePlayersCount))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A filter player ID bound to a nickname seen in the hand. As a struct,
        /// default(NicknameId) has a null Nickname and Id 0. FirstOrDefault returns that default
        /// when no binding exists, and the lookups below test for it.
        /// </summary>
        private struct NicknameId
        {
            public string Nickname;
            public int Id;
        }

        /// <summary>
        /// Method for checking activeUser actions and passive player actions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckExpressionActionsForHand(List<ActionInFilterRow> actionRowsInFilter, StreetData streetData, Streets street, string nickname, Dictionary<string, List<List<ActionInHand>>> subs,
            out ActionInHand hitedAction, List<NicknameId> nicknameIds, FilterCheckProxy filter)
        {
            // Stays null when no row hash is cached. Otherwise it is overwritten with each action
            // examined, so after a false return it can still hold the last candidate action looked
            // at.
            hitedAction = null;
            for (int j = 0; j < actionRowsInFilter.Count; j++)
            {
                var actionRowInFilter = actionRowsInFilter[j];
                if (subs.TryGetValue(actionRowInFilter.ActionsHash, out var subsub))
                {
                    for (int caseIndex = 0; caseIndex < subsub.Count; caseIndex++)
                    {
                        var actionsInHands = subsub[caseIndex];
                        bool isMatch = true;
                        // Bindings made by this candidate only. They are kept apart from
                        // nicknameIds and added to it only when the whole candidate matches, so a
                        // failed candidate leaves no bindings behind.
                        List<NicknameId> newNicknameIds = null;
                        for (int i = 0; i < actionRowInFilter.Actions.Count; i++)
                        {
                            var actionInFilter = actionRowInFilter.Actions[i];
                            var actionInHand = actionsInHands[i];

                            if (filter.UsesPlayersIds)
                            {
                                if (newNicknameIds == null)
                                {
                                    newNicknameIds = new List<NicknameId>();
                                }

                                // Looks up the acting nickname among committed and pending
                                // bindings; a miss yields default(NicknameId).
                                var nicknameId = nicknameIds.Union(newNicknameIds).FirstOrDefault(x => x.Nickname == actionInHand.Nickname);
                                // A positive PlayerId must agree in both directions. The nickname
                                // must not already be bound to another ID, and the ID must not
                                // already be bound to another nickname. Example: with ID 1 bound
                                // to nickname A, an action by nickname B for ID 1 fails the second
                                // test.
                                if (actionInFilter.PlayerId > 0)
                                {
                                    if (!Equals(nicknameId, default(NicknameId)) && nicknameId.Id != actionInFilter.PlayerId)
                                    {
                                        isMatch = false;
                                        break;
                                    }

                                    var playerNickname = nicknameIds.Union(newNicknameIds).FirstOrDefault(x => x.Id == actionInFilter.PlayerId).Nickname;
                                    if (playerNickname != null && playerNickname != actionInHand.Nickname)
                                    {
                                        isMatch = false;
                                        break;
                                    }
                                }
                            }

                            // Set before the remaining tests, so it names the action being judged
                            // even if that action then fails.
                            hitedAction = actionInHand;
                            // Side check: a filter action marked IsPlayersAction must be made by
                            // the checked player, and any other filter action must be made by
                            // somebody else.
                            if (actionInFilter.IsPlayersAction && actionInHand.Nickname != nickname ||
                                !actionInFilter.IsPlayersAction && nickname == actionInHand.Nickname)
                            {
                                isMatch = false;
                                break;
                            }
                            
                            // Positions are bit flags, and the actor's position must share at
                            // least one bit with the filter's allowed positions.
                            if ((actionInHand.Position & actionInFilter.Positions) == 0)
                            {
                                isMatch = false;
                                break;
                            }


                            // Every parameter must pass, and the loop stops at the first failure.
                            // Keys ending in Left are inclusive lower bounds and keys ending in
                            // Right are inclusive upper bounds, so equal values pass. Keys not
                            // listed in the switch are ignored.
                            foreach (var p in actionInFilter.Pars)
                            {
                                switch (p.Key)
                                {
                                    // Rejected when a non-fold action came earlier on the same
                                    // street.
                                    case ActionParameters.IsFirstNonFoldActionOnStreet:
                                        if (actionInHand.NotFoldHappedBefore)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsLastNonFoldActionOnStreet:
                                        if (!actionInHand.IsLastNotFoldActionOnStreet)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsFirstRaiseOnStreet:
                                        if (!actionInHand.IsFirstRaiseActionOnStreet)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsFirstRaiseOnStreetPossible:
                                        if (!actionInHand.IsFirstRaiseActionOnStreetPossible)
                                            isMatch = false;
                                        break;
                                    // Position parameters read flags precomputed on the action,
                                    // relative either to the players left in the hand or to those
                                    // who put money in voluntarily.
                                    case ActionParameters.IsInPositionToEveryone:
                                        if (!actionInHand.IsInPositionToPlayersLeft)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsOutOfPositionToEveryone:
                                        if (!actionInHand.IsOutOfPositionToPlayersLeft)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsInPositionPostflopToAllVpiped:
                                        if (!actionInHand.IsInPositionToPlayersVpiped)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsOutOfPositionPostflopToAllVpiped:
                                        if (!actionInHand.IsOutOfPositionToPlayersVpiped)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsLastPlayersActionOnStreet:
                                        if (!actionInHand.IsLastPlayersActionOnStreet)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsFirstPlayersActionOnStreet:
                                        if (!actionInHand.IsFirstPlayersActionOnStreet)
                                            isMatch = false;
                                        break;
                                    // Amount, stack and pot bounds compare the action's
                                    // precomputed values directly with the parameter value.
                                    case ActionParameters.AmountInBBLeft:
                                        if (actionInHand.AmountEffInBB < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountInBBRight:
                                        if (actionInHand.AmountEffInBB > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountInMLeft:
                                        if (actionInHand.AmountEffInM < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountInMRight:
                                        if (actionInHand.AmountEffInM > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountToInitialPotLeft:
                                        if (actionInHand.AmountToInitialPot < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountToInitialPotRight:
                                        if (actionInHand.AmountToInitialPot > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountToPotLeft:
                                        if (actionInHand.AmountToPot < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountToPotRight:
                                        if (actionInHand.AmountToPot > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountToPrevActionLeft:
                                        if (actionInHand.AmountToPrevAction < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.AmountToPrevActionRight:
                                        if (actionInHand.AmountToPrevAction > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeInBBLeft:
                                        if (actionInHand.EffStacksizeInBB < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeInBBRight:
                                        if (actionInHand.EffStacksizeInBB > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeInMLeft:
                                        if (actionInHand.EffStacksizeInM < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeInMRight:
                                        if (actionInHand.EffStacksizeInM > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeAmongVpipedInBBLeft:
                                        if (actionInHand.EffStacksizeAmongVpipedInBB < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeAmongVpipedInBBRight:
                                        if (actionInHand.EffStacksizeAmongVpipedInBB > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeAmongVpipedInMLeft:
                                        if (actionInHand.EffStacksizeAmongVpipedInM < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeAmongVpipedInMRight:
                                        if (actionInHand.EffStacksizeAmongVpipedInM > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PotBeforeActionLeft:
                                        if (actionInHand.EffPotBeforeAction < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PotBeforeActionRight:
                                        if (actionInHand.EffPotBeforeAction > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.StacksizeInBBLeft:
                                        if (actionInHand.StacksizeInBB < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.StacksizeInBBRight:
                                        if (actionInHand.StacksizeInBB > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.StacksizeInMLeft:
                                        if (actionInHand.StacksizeInM < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.StacksizeInMRight:
                                        if (actionInHand.StacksizeInM > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.StacksizeToInitPotLeft:
                                        if (actionInHand.StacksizeToInitialPot < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.StacksizeToInitPotRight:
                                        if (actionInHand.StacksizeToInitialPot > p.Value)
                                            isMatch = false;
                                        break;
                                    // All-in status is judged by IsAlmostAllin, so these two
                                    // options split actions into near-all-in ones and the rest.
                                    case ActionParameters.ExcludeAllin:
                                        if (actionInHand.IsAlmostAllin)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.OnlyAllin:
                                        if (!actionInHand.IsAlmostAllin)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsHeroByNickname:
                                        if (actionInHand.Nickname != HeroPlayer?.Nickname)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsNotHeroByNickname:
                                        if (actionInHand.Nickname == HeroPlayer?.Nickname)
                                            isMatch = false;
                                        break;
                                    // These read flags precomputed on the action rather than
                                    // comparing nicknames.
                                    case ActionParameters.IsHeroLeftInHand:
                                        if (!actionInHand.IsHeroByConfigLeftInHand)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsReg:
                                        if (!actionInHand.IsReg)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsFish:
                                        if (!actionInHand.IsFish)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsFishOrAtLeast2RegsLeft:
                                        if (!actionInHand.IsFishOrAtLeast2RegsLeft)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeToInitPotLeft:
                                        if (actionInHand.EffStacksizeToInitPot < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeToInitPotRight:
                                        if (actionInHand.EffStacksizeToInitPot > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeToPotLeft:
                                        if (actionInHand.EffStacksizeToPot < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeToPotRight:
                                        if (actionInHand.EffStacksizeToPot > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeToPrevActionLeft:
                                        if (actionInHand.EffStacksizeToPrevAction < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.EffStacksizeToPrevActionRight:
                                        if (actionInHand.EffStacksizeToPrevAction > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.ExcludeRegVsFish:
                                        if (actionInHand.IsRegVsFishAction)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsRaisePossible:
                                        if (!actionInHand.IsRaisePossible)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.BetSizeToEffStackLeft:
                                        if (actionInHand.AmountToEffectiveStack < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.BetSizeToEffStackRight:
                                        if (actionInHand.AmountToEffectiveStack > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PlayersLeftInHandLeft:
                                        if (actionInHand.PlayersLeftInHand < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PlayersLeftInHandRight:
                                        if (actionInHand.PlayersLeftInHand > p.Value)
                                            isMatch = false;
                                        break;
                                    // Possible amounts are divided by the big blind or by M and
                                    // passed through RoundDeviation before the comparison.
                                    case ActionParameters.PossibleCallRangeInBBLeft:
                                        if ((actionInHand.AmountToCall / _hand.BBAmount).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeInBBRight:
                                        if ((actionInHand.AmountToCall / _hand.BBAmount).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    // For a range of possible raise amounts, the lower bound is
                                    // tested against the range's top and the upper bound against
                                    // its bottom, so an action matches when the two ranges
                                    // overlap. Example: raises possible from 6 to 20 BB with
                                    // bounds 10 and 15 give 20 ≥ 10 and 6 ≤ 15, so the action
                                    // matches.
                                    case ActionParameters.PossibleRaiseRangeInBBLeft:
                                        if ((actionInHand.PossibleRaiseAmountRange.Right / _hand.BBAmount).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeInBBRight:
                                        if ((actionInHand.PossibleRaiseAmountRange.Left / _hand.BBAmount).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    // Possible bet amounts have only a lower bound, tested against
                                    // the top of the bet range.
                                    case ActionParameters.PossibleBetAmountInBBLeft:
                                        if ((actionInHand.PossibleBetAmountRange.Right / _hand.BBAmount).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeInMLeft:
                                        if ((actionInHand.AmountToCall / _hand.M).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeInMRight:
                                        if ((actionInHand.AmountToCall / _hand.M).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeInMLeft:
                                        if ((actionInHand.PossibleRaiseAmountRange.Right / _hand.M).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeInMRight:
                                        if ((actionInHand.PossibleRaiseAmountRange.Left / _hand.M).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleBetAmountInMLeft:
                                        if ((actionInHand.PossibleBetAmountRange.Right / _hand.M).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    // Pot-relative sizes divide by the effective pot before the
                                    // action.
                                    case ActionParameters.PossibleCallRangeToPotLeft:
                                        if ((actionInHand.AmountToCall / actionInHand.EffPotBeforeAction).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeToPotRight:
                                        if ((actionInHand.AmountToCall / actionInHand.EffPotBeforeAction).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToPotLeft:
                                        if ((actionInHand.PossibleRaiseAmountRange.Right /
                                                actionInHand.EffPotBeforeAction).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToPotRight:
                                        if ((actionInHand.PossibleRaiseAmountRange.Left /
                                                actionInHand.EffPotBeforeAction).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleBetAmountToPotLeft:
                                        if ((actionInHand.PossibleBetAmountRange.Right /
                                                actionInHand.EffPotBeforeAction).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    // These sizes are taken relative to the pot at the start of
                                    // the street.
                                    case ActionParameters.PossibleCallRangeToInitialPotLeft:
                                        if ((actionInHand.AmountToCall /
                                                actionInHand.InitialPotOnStreet).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeToInitialPotRight:
                                        if ((actionInHand.AmountToCall /
                                                actionInHand.InitialPotOnStreet).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToInitialPotLeft:
                                        if ((actionInHand.PossibleRaiseAmountRange.Right /
                                                actionInHand.InitialPotOnStreet).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToInitialPotRight:
                                        if ((actionInHand.PossibleRaiseAmountRange.Left /
                                                actionInHand.InitialPotOnStreet).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleBetAmountToInitialPotLeft:
                                        if ((actionInHand.PossibleBetAmountRange.Right /
                                                actionInHand.InitialPotOnStreet).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    // With no previous non-fold action there is nothing to relate
                                    // the size to, so these parameters fail rather than pass.
                                    case ActionParameters.PossibleCallRangeToPrevActionLeft:
                                        if (actionInHand.PreviousNonFoldAction == null || (actionInHand.AmountToCall /
                                            actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeToPrevActionRight:
                                        if (actionInHand.PreviousNonFoldAction == null || (actionInHand.AmountToCall /
                                            actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToPrevActionLeft:
                                        if (actionInHand.PreviousNonFoldAction == null || (actionInHand.PossibleRaiseAmountRange.Right /
                                                actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToPrevActionRight:
                                        if (actionInHand.PreviousNonFoldAction == null || (actionInHand.PossibleRaiseAmountRange.Left /
                                                actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleBetAmountToPrevActionLeft:
                                        if (actionInHand.PreviousNonFoldAction == null || (actionInHand.PossibleBetAmountRange.Right /
                                                actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    // These sizes are taken relative to the effective stack.
                                    case ActionParameters.PossibleCallRangeToEffStacksizeLeft:
                                        if ((actionInHand.AmountToCall /
                                                actionInHand.EffStacksize).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleCallRangeToEffStacksizeRight:
                                        if ((actionInHand.AmountToCall /
                                                actionInHand.EffStacksize).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToEffStacksizeLeft:
                                        if ((actionInHand.PossibleRaiseAmountRange.Right /
                                                actionInHand.EffStacksize).RoundDeviation() < p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.PossibleRaiseRangeToEffStacksizeRight:
                                        if ((actionInHand.PossibleRaiseAmountRange.Left /
                                                actionInHand.EffStacksize).RoundDeviation() > p.Value)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsCallAllinPossible:
                                        if (!actionInHand.IsCallAllinPossible)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsCallNotAllinPossible:
                                        if (!actionInHand.IsCallNotAllinPossible)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsRaiseNotAllinPossible:
                                        if (!actionInHand.IsRaiseNotAllinPossible)
                                            isMatch = false;
                                        break;
                                    // A null straddle value fails PostedStraddle but passes
                                    // NotPostedStraddle; only a true value counts as posted.
                                    case ActionParameters.PostedStraddle:
                                        if (actionInHand.PostedStraddle == null || !actionInHand.PostedStraddle)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.NotPostedStraddle:
                                        if (actionInHand.PostedStraddle != null && actionInHand.PostedStraddle)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsLimp:
                                        if (!actionInHand.IsLimp)
                                            isMatch = false;
                                        break;
                                    case ActionParameters.IsNotLimp:
                                        if (actionInHand.IsLimp)
                                            isMatch = false;
                                        break;
                                    // Requires that the actor had the chance to limp, whatever the
                                    // actor then did.
                                    case ActionParameters.HadLimpOpp:
                                        if (!actionInHand.HadLimpOpportunity)
                                            isMatch = false;
                                        break;
                                }

                                // Leaves the parameter loop at the first failing parameter.
                                if (!isMatch)
                                    break;
                            }

                            // Stat ranges are checked only when the action still matches, the
                            // filter action has ranges and a stats source exists. When they apply
                            // to the villains left in the hand, at least one of them must fall in
                            // the ranges; otherwise the acting player must.
                            if (isMatch && actionInFilter.StatRanges.Count > 0 && _statRangesProxy != null)
                            {
                                if (_statRangesProxy == null ||
                                    (
                                        actionInFilter.IsStatRangesAppliedToLeftVillains &&
                                        !actionInHand.VillainsLeftInHand.Any(x =>
                                            _statRangesProxy.Hits(x, actionInFilter.StatRanges, _hand.Room,
                                                _hand.GameTypeOption))
                                    ) ||
                                    (
                                        !(actionInFilter.IsStatRangesAppliedToLeftVillains) &&
                                        !_statRangesProxy.Hits(actionInHand.Nickname, actionInFilter.StatRanges,
                                            _hand.Room, _hand.GameTypeOption)
                                    ))
                                {
                                    isMatch = false;
                                }
                            }

                            // Stops checking this candidate at the first failing action.
                            if (!isMatch)
                                break;

                            // After the action passes, binds the filter's player ID to the acting
                            // nickname, unless that nickname already has a binding.
                            if (filter.UsesPlayersIds && isMatch && actionInFilter.PlayerId != 0)
                            {
                                if (!nicknameIds.Union(newNicknameIds).Any(x => x.Nickname == actionInHand.Nickname))
                                {
                                    newNicknameIds.Add(new NicknameId { Id = actionInFilter.PlayerId, Nickname = actionInHand.Nickname });
                                }
                            }
                        }

                        // A failed candidate moves on to the next one, and its pending bindings
                        // are dropped.
                        if (!isMatch)
                            continue;

                        // Adds this candidate's bindings to the shared list, so later streets
                        // checked for the same player see them.
                        if (newNicknameIds != null)
                        {
                            nicknameIds.AddRange(newNicknameIds);
                        }

                        return true;
                    }
                }
            }

            // Either no row hash was cached or no candidate matched all its actions.
            return false;
        }

        /// <summary>
        /// Method for checking only hand filter conditions
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckHandForFilterWithHandOptions(Hand hand, Dictionary<HandOptionParameters, double> handOptions)
        {
            foreach (var p in handOptions)
            {
                switch (p.Key)
                {
                    case HandOptionParameters.BBRight:
                        if (hand.BBAmount > p.Value)
                            return false;
                        break;
                    case HandOptionParameters.BBLeft:
                        if (hand.BBAmount < p.Value)
                            return false;
                        break;
                    // Hero seat options read the fields above, not the hand itself.
                    case HandOptionParameters.HeroOnBb:
                        if (!IsHeroOnBB)
                            return false;
                        break;
                    case HandOptionParameters.HeroOnSB:
                        if (!IsHeroOnSB)
                            return false;
                        break;
                    case HandOptionParameters.HeroOnSBOrBB:
                        if (!IsHeroOnBBorSBOnPreflop)
                            return false;
                        break;
                    case HandOptionParameters.ChipsumLeft:
                        if (hand.Chipsum < p.Value)
                            return false;
                        break;
                    case HandOptionParameters.ChipsumRight:
                        if (hand.Chipsum > p.Value)
                            return false;
                        break;
                    case HandOptionParameters.PlayersInHandLeft:
                        if (hand.ActivePlayersCount < p.Value)
                            return false;
                        break;
                    case HandOptionParameters.PlayersInHandRight:
                        if (hand.ActivePlayersCount > p.Value)
                            return false;
                        break;
                    case HandOptionParameters.IsZoom:
                        if (!hand.IsZoom)
                            return false;
                        break;
                    case HandOptionParameters.AnteLeft:
                        if (hand.Ante < p.Value)
                            return false;
                        break;
                    case HandOptionParameters.AnteRight:
                        if (hand.Ante > p.Value)
                            return false;
                        break;
                    case HandOptionParameters.FishOnBB:
                        if (!hand.IsFishOnBb)
                            return false;
                        break;
                    case HandOptionParameters.FishOnSB:
                        if (!hand.IsFishOnSb)
                            return false;
                        break;
                    // FishOnSBorBB needs a fish on at least one blind, while RegsOnBlinds rejects
                    // a fish on either blind.
                    case HandOptionParameters.FishOnSBorBB:
                        if (!hand.IsFishOnSb && !hand.IsFishOnBb)
                            return false;
                        break;
                    case HandOptionParameters.RegsOnBlinds:
                        if (hand.IsFishOnSb || hand.IsFishOnBb)
                            return false;
                        break;
                    // Passes only when the hand reports a big blind posted out of turn.
                    case HandOptionParameters.SomebodyPostedBlindsOutOfQueue:
                        if (!hand.SomebodyPostedBbOutOfQueue)
                            return false;
                        break;
                    // The hidden BB cap applies only to non-tournament hands; a tournament passes
                    // whatever its big blind.
                    case HandOptionParameters.BBHiddenRight:
                        if (hand.BBAmount > p.Value && !(hand.IsTourney))
                            return false;
                        break;
                    // The buy-in cap applies only to tournaments whose buy-in is not almost zero.
                    // Cash hands and those tournaments pass.
                    case HandOptionParameters.BuyInHiddenRight:
                        if (hand.IsTourney && !(hand.TournamentInfo.BuyIn.IsAlmostZero()) && hand.TournamentInfo.BuyIn > p.Value)
                            return false;
                        break;
                    // Straddle options read flags already computed on the hand.
                    case HandOptionParameters.HasStraddle:
                        if (!hand.HasStraddle)
                            return false;
                        break;
                    case HandOptionParameters.HasNoStraddle:
                        if (hand.HasStraddle)
                            return false;
                        break;
                    case HandOptionParameters.HeroOnStraddle:
                        if (!hand.IsHeroOnStraddle)
                            return false;
                        break;
                    case HandOptionParameters.IsFishOnStraddle:
                        if (!hand.IsFishOnStraddle)
                            return false;
                        break;
                    case HandOptionParameters.IsRegOnStraddle:
                        if (!hand.IsRegOnStraddle)
                            return false;
                        break;
                }
            }

            // No option failed.
            return true;
        }
    }
}
