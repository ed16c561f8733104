/*
 * Turns one parsed hand into per-player filter statistics. First every filter group is run against
 * the hand to note which groups each nickname hit as a case. Then the filter graph is walked from
 * its root nodes: HandleGraphNode recurses through opp and case children, HandleFilterCheckProxy
 * stores one CheckFilterData per player per filter, and GetBetSizingData adds bet-size case/opp
 * flags. One HandAnalyzer and the group-hit dictionary are shared by the whole walk, and each
 * player's won amount is written last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using Common;
using ZenreVex.Poker;
using ZenreVex.Import;

namespace ZenreVex.Import
{
    public class BuildStatsDataHelper
    {
        /// <summary>
        /// Returns null instead of throwing when any step fails, after logging the exception with
        /// the hand history.
        /// </summary>
        public BuildStatsHandData GetBuildStatsHandData(Hand hand, IEnumerable<FilterGroupProxy> filterGroups, FiltersGraph filtersGraph, List<PlayerInHand> players = null)
        {
            try
            {
                var buildStatsHandData = new BuildStatsHandData { Hand = hand };

                var handAnalyzer = new HandAnalyzer(hand, null);

                // Stays empty when filterGroups is null, so every later intersection with group
                // ids sees no hits.
                var hitedGroups = new Dictionary<string, List<ushort>>();
                if (filterGroups != null)
                {
                    foreach(var filterGroup in filterGroups)
                    {
                        var dictionary = handAnalyzer.CheckFilter(filterGroup.FilterCheckProxy.Value, null);
                        if (dictionary != null)
                        {
                            foreach(var vk in dictionary.Where(kv => kv.Value.Case))
                            {
                                hitedGroups.AddOrAddToList(vk.Key, filterGroup.ShortId);
                            }
                        }
                    }
                }

                // The group hits must be gathered before this walk, because each node's
                // CheckFilterData intersects them with its own group ids.
                foreach (var rootNode in filtersGraph.RootNodes)
                {
                    HandleGraphNode(rootNode, buildStatsHandData, handAnalyzer, hand, hitedGroups, players);
                }

                // Runs after the walk so that players who hit no filter still get a record, which
                // carries the raw won amount, not the amount in big blinds.
                hand.Players.ForEach(p => buildStatsHandData.GetOrCreate(p.Nickname, hand.Room).AmountWon = p.AmountWonInHand);

                return buildStatsHandData;                
            }
            catch (Exception e)
            {
                ZenreVex.Common.LogSessions.Import.LogExceptionUnique("in BuildStatsHelper.HandleHand \n " + hand?.HH, e);
            }
            return null;
        }

        /// <summary>
        /// Opp children are checked against every player this node returned, case children only
        /// against those whose result is a case, so each level can only narrow its parent's
        /// players.
        /// </summary>
        private void HandleGraphNode(FiltersGraphNode node, BuildStatsHandData res, HandAnalyzer handAnalyzer, Hand hand, Dictionary<string, List<ushort>> hitedGroups, IEnumerable<PlayerInHand> playersToCheck)
        {
            var checkProxy = node.FilterCheckProxy;

            var hitedPlayersNicknamesGroups = HandleFilterCheckProxy(checkProxy, res, handAnalyzer, hand, hitedGroups, playersToCheck);
            if (hitedPlayersNicknamesGroups == null)
            {
                //если по каким либо условиям, чек фильтра на текущем узле не состоялся (первый, второй...), уходим, и никак не обрабатываем не дочерние ноды текущего фильтра (case/opp) и все дочерние ноды
                return;
            }

            if (node.HasChildNodesOpp)
            {
                var hitedPlayersRaw = hitedPlayersNicknamesGroups.Values.Select(x => x.PlayerInHand);
                foreach (var subnode in node.ChildNodesOpp)
                {
                    HandleGraphNode(subnode, res, handAnalyzer, hand, hitedGroups, hitedPlayersRaw);
                }
            }

            if (node.HasChildNodesCase)
            {
                // The case branch is skipped entirely when no returned player hit the case.
                if (hitedPlayersNicknamesGroups.Any(x => x.Value.HitCaseOpp.Case))
                {
                    foreach (var subnode in node.ChildNodesCase)
                    {
                        HandleGraphNode(subnode, res, handAnalyzer, hand, hitedGroups, hitedPlayersNicknamesGroups.Where(x => x.Value.HitCaseOpp.Case).Select(x => x.Value.PlayerInHand));
                    }
                }
            }
        }

        /// <summary>
        /// The raw analyzer results are returned so the caller can choose players for child nodes;
        /// a null result records nothing.
        /// </summary>
        private Dictionary<string, CheckFilterResult> HandleFilterCheckProxy(FilterCheckProxy proxy, BuildStatsHandData buildStatsHandData, HandAnalyzer handAnalyzer, Hand hand, Dictionary<string, List<ushort>> hitedGroups, IEnumerable<PlayerInHand> playersToCheck = null)
        {
            var checkFilterResults = handAnalyzer.CheckFilterExtraData(proxy, playersToCheck);
            if (checkFilterResults == null)
            {
                return null;
            }

            foreach (var kvp in checkFilterResults)
            {
                var nickname = kvp.Key;
                var hitCaseOpp = kvp.Value.HitCaseOpp;
                var hitedAction = kvp.Value.HitedAction;

                var hgProxies = hitedGroups.GetValue(nickname);
                // Both stay null when the player hit no group at all.
                var hitedGroupsShortIds = hgProxies?.Intersect(proxy.FilterGroupsShortIds).ToList();
                var boardHitedGroupsShortIds = hgProxies?.Intersect(proxy.BoardGroupsShortIds).ToList();

                var playerData = buildStatsHandData.GetOrCreate(nickname, hand.Room);
                var playerInHand = hand.FindPlayer(nickname);

                // A player holds one result per filter Id in a hand; a repeat makes Add throw, and
                // the whole hand then yields null.
                var uniqueFilterId = proxy.BaseFilter.Id;

                // ActionProfit is in big blinds and is 0 with no hit action or a fold; otherwise,
                // for example, won -20, EV diff 0 and investment 6 with BB 2 give (-20 + 0 + 6) /
                // 2 = -7. IsVsHero needs an action by someone other than the configured hero, and
                // either the hero's previous non-fold action or only the hero left as opponent.
                var checkFilterData = new CheckFilterData
                {
                    HitCaseOpp = hitCaseOpp,
                    HitedGroups = hitedGroupsShortIds,
                    IsPreflopFilter = proxy.LastActionStreet.HasValue && proxy.LastActionStreet == Streets.Preflop,
                    HitedBoardGroups = boardHitedGroupsShortIds,
                    NextHerosActionType = hitedAction?.NextPlayersAction?.Type,
                    NextVillainsActionType = hitedAction?.NextVpipedVillainsAction?.Type,
                    NextHerosAction = hitedAction?.NextPlayersAction,
                    NextVillainsAction = hitedAction?.NextVpipedVillainsAction,
                    IsVsHero = hitedAction != null && hitedAction.Nickname != hand.HeroPlayerByConfig?.Nickname && (hitedAction.PreviousNonFoldAction != null && hitedAction.PreviousNonFoldAction.Nickname == hand.HeroPlayerByConfig?.Nickname || hitedAction.DoesOnlyUserLeftAsOpponent),
                    HitedActionType = hitedAction?.Type ?? ActionTypes.Undefined,
                    HitedAction = hitedAction,
                    Hand = hand,
                    PlayerInHand = hand.FindPlayer(nickname),
                    ActionProfit = hitedAction == null || hitedAction.Type == ActionTypes.Fold ? 0 : (playerInHand.AmountWonInHand + playerInHand.AllInEvDiff + hitedAction.InvestmentInHand) / hand.BBAmount,
                    AmountWon = playerInHand.AmountWonInHand / hand.BBAmount,
                    LastHerosActionTypeInFilter = proxy.LastHerosActionTypeInFilter,
                    Filter = proxy.BaseFilter,
                    FilterShortId = proxy.BaseFilterShortId,
                    BetSizingData = proxy.LastHerosActionTypeInFilter.HasValue ? GetBetSizingData(proxy.LastHerosActionTypeInFilter.Value, hitedAction, playerInHand, proxy.BetSizingOptions, hand) : new List<BetSizingCheckData>(),
                };

                playerData.Add(uniqueFilterId, checkFilterData);
            }
            return checkFilterResults;
        }

        /// <summary>
        /// Only options matching the hit action's street, as a hand stage, and the filter's last
        /// hero action type are tested. A case hit records case and opp as true, an opp-only hit
        /// records case false and opp true, and an option hitting neither is left out.
        /// </summary>
        private List<BetSizingCheckData> GetBetSizingData(ActionTypes actionTypeInFilter, ActionInHand hitedAction, PlayerInHand playerWhoHitedInHand, List<BetSizingOption> betSizingOptions, Hand hand)
        {
            var res = new List<BetSizingCheckData>();

            if (hitedAction == null)
            {
                return res;
            }
            
            var handStage = hitedAction.Street.ToHandStage();

            if (betSizingOptions != null)
            {
                foreach (var option in betSizingOptions.Where(x => x.HandStage == handStage && x.ActionType == actionTypeInFilter))
                {
                    if (BetSizingHelper.ActionHitCase(hitedAction, option, playerWhoHitedInHand))
                    {
                        res.Add(new BetSizingCheckData(option.IdShort, true, true, option));
                    }
                    else if (BetSizingHelper.ActionHitOpp(hitedAction, option, playerWhoHitedInHand, hand))
                    {
                        res.Add(new BetSizingCheckData(option.IdShort, false, true, option));
                    }
                }
            }

            return res;
        }
    }
}
