/*
 * Turns a filter model into a FilterCheckProxy that holds precomputed facts about it: its last
 * streets, per-street action rows with their type hashes, hand-strength flags, group short ids,
 * bet sizing options and a narrowed position mask. Convert finds LastActionStreet first, because
 * GetStreetActionProxy uses it to mark the one street that also gets opponent variants. For that
 * street, AddToOppsCase swaps the row's last player action for other action types. It then
 * rewrites the action's amount parameters into "possible" parameters through
 * ReplaceirrelevantPars. Any failure during conversion is logged and rethrown as
 * InvalidOperationException naming the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class FilterCheckProxyConverter : IConverter<Model.Filter, FilterCheckProxy>
    {
        /// <summary>
        /// Builds the whole proxy in one pass. Every exception raised inside, including the
        /// null-argument check, reaches the caller wrapped in InvalidOperationException rather than
        /// as its own type.
        /// </summary>
        public FilterCheckProxy Convert(Model.Filter filter)
        {
            try
            {
                // Because this throw sits inside the try, the catch below logs it and wraps it.
                // The message then carries an empty name, since filter?.Name is null.
                if (filter == null)
                {
                    throw new ArgumentNullException(nameof(filter));
                }

                // IsEmptyPreflopRange is true when no entry of the preflop range is set.
                // UsesPlayersIds is true as soon as any action in the filter has a PlayerId other
                // than 0.
                var res = new FilterCheckProxy
                {
                    LastActionStreet = filter.GetLastActionsStreet(),
                    LastHandSrengthStreet = filter.HandStregth.Card.LastStreet(),

                    VsHeroFilter = filter.IsVsHeroFilter(),
                    
                    IsEmptyPreflopRange = !filter.HandStregth.PreflopRange.Contains(true),

                    BaseFilter = filter,
                    BaseFilterShortId = filter.Id.GetFilterShortId(),

                    UsesPlayersIds = filter.GetAllActions().Any(x => x.PlayerId != 0)
                };

                // LastStreet is the later of the last action street and the last hand-strength
                // street, so a hand-strength condition on a later street extends the proxy past
                // the final action.
                res.LastStreet = StreetsHelper.MaxStreet(res.LastActionStreet, res.LastHandSrengthStreet);

                // StreetActions is filled only when the filter has at least one action street.
                // Each street's proxy is flagged as last only when it equals LastActionStreet.
                if (res.LastActionStreet.HasValue)
                {
                    res.StreetActions = filter.StreetsSorted()
                        .Select(s => GetStreetActionProxy(s,
                            res.LastActionStreet == s.Street, filter))
                        .ToList();
                }

                // The hand-strength fields are set only when a card condition exists, the range is
                // not empty, and either the card condition has content or the range has no unset
                // entry (is full). Example: a partial range with an empty card condition skips
                // this block, so HandStrengthProxy stays null and IsFullPreflopRange stays false.
                if (filter.HandStregth?.Card != null &&
                    !res.IsEmptyPreflopRange &&
                    (!filter.HandStregth.Card.IsEmpty ||
                     !filter.HandStregth.PreflopRange.Contains(x => x == false)))
                {
                    res.HandStrengthProxy = filter.HandStregth.Card.GetHandStrengthProxy();

                    var handStrengthFilter = filter.HandStregth;

                    // True only for a full range with no expression text, so the filter's hand
                    // strength adds nothing beyond the full range.
                    res.IsJustFullPreflopRange = handStrengthFilter.IsFullPreflopRange &&
                                                 string.IsNullOrEmpty(res.HandStrengthProxy?.Exression);
                    res.IsFullPreflopRange = handStrengthFilter.IsFullPreflopRange;
                    res.PreflopRangeMask = handStrengthFilter.PreflopRange.ToBitArray();

                    // && binds tighter than ||, so a known hand is required either when the range
                    // is partial and has at least one set entry, or when an expression exists
                    // whose proxy says it requires known cards.
                    res.RequireKnownHand = !handStrengthFilter.IsFullPreflopRange &&
                                           handStrengthFilter.PreflopRange.Cast<bool>().Contains(true) ||
                                           (!string.IsNullOrEmpty(res.HandStrengthProxy?.Exression) &&
                                            res.HandStrengthProxy.RequiresKnowCards);
                }

                res.LastHerosActionTypeInFilter = filter.GetLastPlayersAction();

                // Grouped as (range neither empty nor full) OR (proxy exists, has an expression or
                // a non-empty range, and the card condition is present and not empty). A null Card
                // counts as empty. Because IsFullPreflopRange is false whenever the block above
                // was skipped, a skipped partial range still counts as a condition.
                res.HasHandStrengthConditions = (!res.IsEmptyPreflopRange && !res.IsFullPreflopRange ||
                                               (res.HandStrengthProxy != null &&
                                                (!string.IsNullOrEmpty(res.HandStrengthProxy.Exression) ||
                                                 !res.IsEmptyPreflopRange) &&
                                                !(filter.HandStregth.Card?.IsEmpty ?? true)));

                res.FilterGroupsShortIds = filter.GetPostflopGroupsIds()
                    .Select(x => x.GetFilterGroupShortId())
                    .ToList();

                res.BoardGroupsShortIds = filter.GetBoardGroupIds()
                    .Select(x => x.GetFilterGroupShortId())
                    .ToList();

                res.BetSizingOptions = filter.GetBetSizingOptions();

                // The hand option is stored as a number and cast directly to the Positions flags
                // enum, so its bits must match the enum's values.
                res.PlayersPosition = (Positions)filter.HandOptions.GetValue(HandOptionParameters.PlayersPosition).ToInt();

                // A stored 0 means no position was chosen; it is widened to all eleven position
                // flags so the AND-narrowing below starts from the full set.
                if (res.PlayersPosition == 0)
                {
                    res.PlayersPosition = Positions.Straddle |
                                          Positions.UTG |
                                          Positions.UTG1 |
                                          Positions.UTG2 |
                                          Positions.MP |
                                          Positions.MP1 |
                                          Positions.MP2 |
                                          Positions.CO |
                                          Positions.BTN |
                                          Positions.SB |
                                          Positions.BB;
                }


                if (!filter.HasMultiplePreflopActionRows())
                {
                    //if filter can't be hit by multiple preflop rows continue to deteriorate positions;
                    //we can't use such level of position precision when multiple preflop rows aware

                    var lastActions = filter.GetAllActions().
                        Where(x => x.IsPlayersAction && x.Positions != (Positions.Straddle |
                                                                         Positions.UTG |
                                                                         Positions.UTG1 |
                                                                         Positions.UTG2 |
                                                                         Positions.MP |
                                                                         Positions.MP1 |
                                                                         Positions.MP2 |
                                                                         Positions.CO |
                                                                         Positions.BTN |
                                                                         Positions.SB |
                                                                         Positions.BB))
                        .Select(x => x.Positions);

                    // Each remaining player action's position mask is ANDed in. Example: starting
                    // from all positions, actions limited to CO|BTN and BTN|SB leave only BTN;
                    // disjoint masks leave 0.
                    foreach (var lastAction in lastActions)
                    {
                        res.PlayersPosition &= lastAction;
                    }
                }

                return res;
            }
            catch (Exception e)
            {
                // The log entry and the rethrown exception both carry the filter name and keep the
                // original exception as the cause.
                Logger.Main.LogException("in FilterCheckProxy.Convert: " + filter?.Name, e);
                throw new InvalidOperationException("Corrupted filter : " + filter?.Name, e);
            }
        }

        /// <summary>
        /// Builds the per-street proxy from cloned rows. When islastStreet is true and hand
        /// strength does not make it unnecessary, it also collects opponent variant rows for every
        /// row that ends in a player action.
        /// </summary>
        private StreetInFilter GetStreetActionProxy(StreetFilterOptions streetRows, bool islastStreet,
            Model.Filter filter)
        {
            var copier = new ObjectCopierProto();

            var orgstreetRows = streetRows.CloneByProto();

            // A second clone of each action row. The ExcludeRegVsFish marking and the opponent
            // variants below work on these copies, while HitActionHashes is read from
            // orgstreetRows.
            var streetRowsCopy = orgstreetRows.ActionRows.Select(copier.Clone).ToList();

            // The marking is needed only on the last action street, with the
            // AutoHeroIsFishOr1RegLeft setting on, and when no action in the whole filter already
            // has an IsFish, IsReg or IsFishOrAtLeast2RegsLeft parameter.
            var missingPreflopWillBeHandled = !islastStreet ||
                                              !ConfigStatsBuilding.I.AutoHeroIsFishOr1RegLeft ||
                                              filter.GetAllActions().
                                                  Any(x => x.Pars.ContainsKey(ActionParameters.IsFish) ||
                                                           x.Pars.ContainsKey(ActionParameters.IsReg) ||
                                                           x.Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft));

            if (!missingPreflopWillBeHandled)
            {
                foreach (var actionRow1 in streetRowsCopy)
                {
                    // This looks for the last player action anywhere in the row, not only at the
                    // row's end, unlike the opponent loop below.
                    var lastAction =
                        actionRow1.Actions.LastOrDefault(x => x.IsPlayersAction);

                    if (lastAction is null)
                    {
                        continue;
                    }

                    // Pars is a Dictionary, so Add throws if ExcludeRegVsFish is already present.
                    // Convert would then report the filter as corrupted.
                    lastAction.Pars.Add(ActionParameters.ExcludeRegVsFish, 1);
                }
            }

            // StreetDetails is kept only when it is set and differs from its default, so a default
            // value and a missing one both give null.
            var res = new StreetInFilter
            {
                Street = streetRows.Street,
                StreetDetails = streetRows.StreetDetails != null && !streetRows.StreetDetails.IsDefault() ? streetRows.StreetDetails : null,
                IsLastStreet = islastStreet,
                HasAction = streetRows.HasAction(),
                ActionsCase = streetRowsCopy.Select(ToActionInFilterRow).ToList(),
                HitActionHashes = orgstreetRows.GetActionsHashes().ToList()
            };

            // Earlier streets get no opponent variants, and CheckOppsIsNotRequired keeps its
            // default.
            if (!islastStreet) return res;

            // When hand strength has its own conditions or a partial preflop range, opponent
            // variants are not built and the proxy is flagged so the opponent check can be
            // skipped.
            if (filter.HandStregth != null &&
                (filter.HandStregth.ContainsHandStrengthConditions ||
                filter.HandStregth.IsPartialPreflopRange))
            {
                res.CheckOppsIsNotRequired = true;

                return res;
            }

            var allPlayersActions = streetRowsCopy.Select(x => x.Actions);

            foreach (var actions in allPlayersActions)
            {
                var lastAction = actions.LastOrDefault();

                // Only rows whose final action is a player action get variants; a row ending in
                // some other action is left out entirely.
                if (lastAction is null || !lastAction.IsPlayersAction)
                {
                    continue;
                }

                // Each last action type maps to the alternatives a player could have taken
                // instead. Example: a Call yields two variants, Raise and Fold. A preflop Check
                // yields only Raise, while a postflop Check yields Bet. A preflop Raise adds Check
                // to its three alternatives. Types not listed add nothing.
                switch (lastAction.Type)
                {
                    case ActionTypes.Check:
                        if (streetRows.Street == Streets.Preflop)
                        {
                            AddToOppsCase(ActionTypes.Raise, actions, res, lastAction);
                            break;
                        }

                        AddToOppsCase(ActionTypes.Bet, actions, res, lastAction);
                        break;

                    case ActionTypes.Bet:
                        AddToOppsCase(ActionTypes.Check, actions, res, lastAction);
                        AddToOppsCase(ActionTypes.Bet, actions, res, lastAction);
                        break;

                    case ActionTypes.Fold:
                        AddToOppsCase(ActionTypes.Raise, actions, res, lastAction);
                        AddToOppsCase(ActionTypes.Call, actions, res, lastAction);
                        break;
                    case ActionTypes.Call:
                        AddToOppsCase(ActionTypes.Raise, actions, res, lastAction);
                        AddToOppsCase(ActionTypes.Fold, actions, res, lastAction);
                        break;
                    case ActionTypes.Raise:
                        AddToOppsCase(ActionTypes.Raise, actions, res, lastAction);
                        AddToOppsCase(ActionTypes.Call, actions, res, lastAction);
                        AddToOppsCase(ActionTypes.Fold, actions, res, lastAction);

                        if (streetRows.Street == Streets.Preflop)
                        {
                            AddToOppsCase(ActionTypes.Check, actions, res, lastAction);
                        }
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// The hash joins the short abbreviations of the action types only, so rows with equal type
        /// sequences but different parameters hash the same.
        /// </summary>
        private ActionInFilterRow GetActionInFilterRow(List<ActionInFilter> actionsInFilter) => new ActionInFilterRow()
        {
            Actions = actionsInFilter,
            ActionsHash = actionsInFilter.AggregateToStr(action => action.Type.ToShortAbr())
        };

        /// <summary>
        /// Adds one opponent variant: a copy of the row whose last player action is replaced by a
        /// clone with the given type. The row and its hash are stored before the clone's parameters
        /// are rewritten. This works because the stored row holds the same oppAction object, so the
        /// later edits show through, and the hash depends only on types.
        /// </summary>
        private void AddToOppsCase(ActionTypes oppActiontype, List<ActionInFilter> actions, 
            StreetInFilter res, ActionInFilter lastHeroActions)
        {
            // ToList copies the list so that removing and adding here leaves the caller's row
            // unchanged for the next alternative.
            var oppActions = actions.ToList();

            var copier = new ObjectCopierProto();
            var oppAction = copier.Clone(lastHeroActions);

            oppAction.Type = oppActiontype;

            oppActions.Remove(lastHeroActions);
            oppActions.Add(oppAction);

            res.ActionsOpp.Add(GetActionInFilterRow(oppActions));
            res.OppActionHashes.Add(oppActions.AggregateToStr(x => x.Type.ToShortAbr()));

            // For each amount lower bound, the matching effective-stack lower bound is raised to
            // at least that amount. Example: AmountInBBLeft 10 with EffStacksizeInBBLeft 6 or
            // missing gives EffStacksizeInBBLeft 10. The amount itself is removed further down.
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInBBLeft, ActionParameters.EffStacksizeInBBLeft);
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInMLeft, ActionParameters.EffStacksizeInMLeft);
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToInitialPotLeft, ActionParameters.EffStacksizeToInitPotLeft);
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPotLeft, ActionParameters.EffStacksizeToPotLeft);
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionLeft);
            // These two flags are moved to their "possible" counterparts and dropped, because a
            // different action type cannot itself be a first raise or a limp.
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.IsFirstRaiseOnStreet, ActionParameters.IsFirstRaiseOnStreetPossible, true);
            ReplaceirrelevantPars(oppAction.Pars, ActionParameters.IsLimp, ActionParameters.HadLimpOpp, true);

            // For Call or Raise, each amount bound, left and right, is carried into the matching
            // possible-call or possible-raise range parameter, picked by the original action's
            // type.
            if (lastHeroActions.Type == ActionTypes.Call || lastHeroActions.Type == ActionTypes.Raise)
            {
                if (oppAction.Pars.ContainsKey(ActionParameters.AmountInBBLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInBBLeft,
                     lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeInBBLeft :
                         ActionParameters.PossibleRaiseRangeInBBLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountInBBRight))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInBBRight,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeInBBRight :
                            ActionParameters.PossibleRaiseRangeInBBRight);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountInMLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInMLeft,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeInMLeft :
                            ActionParameters.PossibleRaiseRangeInMLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountInMRight))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInMRight,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeInMRight :
                            ActionParameters.PossibleRaiseRangeInMRight);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToPotLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPotLeft,
                lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToPotLeft :
                    ActionParameters.PossibleRaiseRangeToPotLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToPotRight))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPotRight,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToPotRight :
                            ActionParameters.PossibleRaiseRangeToPotRight);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToInitialPotLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToInitialPotLeft,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToInitialPotLeft :
                            ActionParameters.PossibleRaiseRangeToInitialPotLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToInitialPotRight))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToInitialPotRight,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToInitialPotRight :
                            ActionParameters.PossibleRaiseRangeToInitialPotRight);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToPrevActionLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPrevActionLeft,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToPrevActionLeft :
                            ActionParameters.PossibleRaiseRangeToPrevActionLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToPrevActionRight))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPrevActionRight,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToPrevActionRight :
                            ActionParameters.PossibleRaiseRangeToPrevActionRight);

                if (oppAction.Pars.ContainsKey(ActionParameters.BetSizeToEffStackLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.BetSizeToEffStackLeft,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToEffStacksizeLeft :
                            ActionParameters.PossibleRaiseRangeToEffStacksizeLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.BetSizeToEffStackRight))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.BetSizeToEffStackRight,
                        lastHeroActions.Type == ActionTypes.Call ? ActionParameters.PossibleCallRangeToEffStacksizeRight :
                            ActionParameters.PossibleRaiseRangeToEffStacksizeRight);
            }

            // For Bet, only left bounds are carried into possible-bet parameters. Right bounds get
            // no counterpart and are simply removed below.
            if (lastHeroActions.Type == ActionTypes.Bet)
            {
                if (oppAction.Pars.ContainsKey(ActionParameters.AmountInBBLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInBBLeft, ActionParameters.PossibleBetAmountInBBLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountInMLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountInMLeft, ActionParameters.PossibleBetAmountInMLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToPotLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPotLeft, ActionParameters.PossibleBetAmountToPotLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToInitialPotLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToInitialPotLeft, ActionParameters.PossibleBetAmountToInitialPotLeft);

                if (oppAction.Pars.ContainsKey(ActionParameters.AmountToPrevActionLeft))
                    ReplaceirrelevantPars(oppAction.Pars, ActionParameters.AmountToPrevActionLeft, ActionParameters.PossibleBetAmountToPrevActionLeft);
            }


            // Every amount bound is removed from the variant whatever the original type, so only
            // the derived "possible" parameters constrain it.
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountInBBLeft);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountInMLeft);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountToInitialPotLeft);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountToPotLeft);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountToPrevActionLeft);
            oppAction.Pars.RemoveIfExists(ActionParameters.BetSizeToEffStackLeft);

            oppAction.Pars.RemoveIfExists(ActionParameters.AmountInBBRight);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountInMRight);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountToInitialPotRight);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountToPotRight);
            oppAction.Pars.RemoveIfExists(ActionParameters.AmountToPrevActionRight);
            oppAction.Pars.RemoveIfExists(ActionParameters.BetSizeToEffStackRight);

            // All-in restrictions become possibility flags: for Raise, ExcludeAllin becomes
            // IsRaiseNotAllinPossible; for Call, OnlyAllin and ExcludeAllin become
            // IsCallAllinPossible and IsCallNotAllinPossible. Both originals are then removed for
            // every type.
            if (lastHeroActions.Type == ActionTypes.Raise)
            {
                ReplaceirrelevantPars(oppAction.Pars,
                    ActionParameters.ExcludeAllin, ActionParameters.IsRaiseNotAllinPossible);
            }
            else if (lastHeroActions.Type == ActionTypes.Call)
            {
                ReplaceirrelevantPars(oppAction.Pars,
                    ActionParameters.OnlyAllin, ActionParameters.IsCallAllinPossible);

                ReplaceirrelevantPars(oppAction.Pars,
                    ActionParameters.ExcludeAllin, ActionParameters.IsCallNotAllinPossible);
            }

            oppAction.Pars.RemoveIfExists(ActionParameters.OnlyAllin);
            oppAction.Pars.RemoveIfExists(ActionParameters.ExcludeAllin);

            if (lastHeroActions.Type == ActionTypes.Raise)
            {
                // Dictionary.Add throws if IsRaisePossible is already present on the cloned
                // action.
                oppAction.Pars.Add(ActionParameters.IsRaisePossible, 1);
            }
        }


        /// <summary>
        /// Does nothing when targetPar is absent. Otherwise replacer ends up as the larger of its
        /// current value and targetPar's value, and is created when missing. Example: target 3 with
        /// replacer 5 keeps 5, while replacer 2 becomes 3. The target is removed only when
        /// removeTarget is true.
        /// </summary>
        private void ReplaceirrelevantPars(Dictionary<ActionParameters, double> pars,
            ActionParameters targetPar, ActionParameters replacer, bool removeTarget = false)
        {
            if (!pars.ContainsKey(targetPar))
            {
                return;
            }

            //common logic: in action filter we want to check only reachable values
            if (!pars.ContainsKey(replacer) ||
                pars[replacer] < pars[targetPar])
            {
                pars.AddOrSet(replacer, pars[targetPar]);
            }

            if (removeTarget)
            {
                pars.Remove(targetPar);
            }
        }

        /// <summary>
        /// Adapter that lets action rows be projected straight into hashed ActionInFilterRow
        /// values.
        /// </summary>
        private ActionInFilterRow ToActionInFilterRow(ActionRow actionRow) => GetActionInFilterRow(actionRow.Actions);
    }
}
