/*
 * Keeps, for each player and game type, the list of badge ids currently active, and recomputes it
 * when a player's statistics change. OnPsdChanged passes the changed filter ids and the game
 * type's full stat data to UpdateActiveBadges. That method re-evaluates only badges whose
 * expression uses one of those filters, adds or removes their ids, and publishes an activated or
 * deactivated event for each change. IsBadgeActive reads the same lists, and the static
 * constructor resolves the shared repository and events once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class BadgesCache : KeyValueCache<PlayerGameTypeId, List<int>>
    {
        private static Repository<Badge> badgeRepository;
        private static PlayerBadgeActivated _activatedEvent;
        private static PlayerBadgeDeactivated _deactivatedEvent;

        public bool IsBadgeActive(int badgeId, NicknameRoom player, int gameTypeId)
        {
            var playerGameTypeId = new PlayerGameTypeId {Player = player, GameTypeId = gameTypeId};
            // A key with no cached list reads as inactive rather than failing.
            return GetItem(playerGameTypeId)?.Contains(badgeId) ?? false;
        }

        public void OnPsdChanged(PsdChangedEventArgs e)
        {
            UpdateActiveBadges(e.Player, e.ChangedFiltersIds, e.GameTypeOption, e.Psd.GetGameTypeDataFull(e.GameTypeOption.Id));
        }

        public bool UpdateActiveBadges(NicknameRoom player, List<int> changedFiltersIds, GameTypeOption gameTypeOption, GameTypeStatData gameTypeStatData)
        {
            if (gameTypeStatData == null)
                return false;
            bool res = false;
            // Only entries already in the cache are updated, so a player and game type with no
            // entry get no list here and no events.
            lock (CachedItems)
            {
                foreach (KeyValuePair<PlayerGameTypeId, List<int>> kv in CachedItems.Where(kv => kv.Key.Player.Equals(player) && kv.Key.GameTypeId == gameTypeOption.Id))
                {
                    foreach (Badge badge in badgeRepository.ListObjects.Where(x => x.StatisticalExpression.FiltersIds.Any(changedFiltersIds.Contains)))
                    {
                        object expressionResult = ExpressionHelper.TryEvaluate(badge.StatisticalExpression, gameTypeStatData);
                        // Only a boxed true activates; false, null or any non-bool result takes
                        // the deactivate branch.
                        if (expressionResult is bool && (bool) expressionResult)
                        {
                            if (kv.Value.Contains(badge.Id)) continue;
                            
                            res = true;
                            
                            kv.Value.Add(badge.Id);
                            _activatedEvent.Publish(new PlayersBadgeEventArgs(player, badge.Id, gameTypeOption));
                        }
                        else
                        {
                            if (!kv.Value.Contains(badge.Id)) continue;
                            
                            res = true;
                            
                            kv.Value.Remove(badge.Id);
                            _deactivatedEvent.Publish(new PlayersBadgeEventArgs(player, badge.Id, gameTypeOption));
                        }
                    }
                }

                // True when at least one badge id was added or removed in any matching entry.
                return res;
            }
        }

        static BadgesCache()
        {
            badgeRepository = Workflow.Get<Repository<Badge>>();

            _activatedEvent = Workflow.EventAggregator.GetEvent<PlayerBadgeActivated>();
            _deactivatedEvent = Workflow.EventAggregator.GetEvent<PlayerBadgeDeactivated>();
        }
    }
}
