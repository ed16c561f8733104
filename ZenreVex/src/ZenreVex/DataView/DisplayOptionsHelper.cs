/*
 * Decides whether a DisplayOptions set applies to a player, using three checks at different
 * moments. HitsInitialOptions tests hand and player values known when a hand starts, and
 * HitsOnHandStart wraps it with extra gates. HitsInitialOptionsBasedOnPreviousHand runs nearly the
 * same tests on the estimated positions and stacks for the next hand, so a decision can be made
 * before that hand is parsed. HitsDynamicOptions tests per-street PlayerDynamicDisplayData,
 * including which other display filters were hit. The initial checks and the next-hand checks
 * share the opportunity test in HitsOpportunities.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;


// ReSharper disable RedundantNameQualifier

namespace ZenreVex.DataView
{
    public static class DisplayOptionsHelper
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitsOnHandStart(ParseAndProcess.Hand hand, ParseAndProcess.PlayerInHand player, ParseAndProcess.PlayerInHand hero,
			DisplayOptions displayOptions, int playerHandsCount,  bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // Options that depend on other display filters cannot be decided from hand-start data,
            // so they never hit here. HitsDynamicOptions checks them against the hit filter ids.
            if (displayOptions.FiltersToHit.Count > 0) return false;
            if (!HitsInitialOptions(hand, player, hero, displayOptions, playerHandsCount, playerIsFish, gameTypeStatData, contextFilterId)) return false;
            if (!displayOptions.CanHitOnHandStart()) return false;
            // The players-left range is tested only after the static checks and CanHitOnHandStart
            // have passed.
            return displayOptions.PlayersLeftRange.Contains(hand.PlayersLeftCount);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitsInitialOptions(ParseAndProcess.Hand hand, ParseAndProcess.PlayerInHand player, ParseAndProcess.PlayerInHand hero,
			DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
			// All conditions form one short-circuit conjunction, so later terms are not evaluated
			// once one fails. Position filters are bit masks: a player on BTN passes a CO|BTN mask
			// because the AND is nonzero. With no hero, or with a hero sitting out, the hero
			// position term still passes when HerosPosition equals the mask of all eleven listed
			// positions. Hero stack ranges pass a null hero only when they are IsZeroToInf. The
			// preflop terms call ActsLastPreflop with player and hero swapped for the
			// out-of-position case. A restricted first-action range admits only first-to-act
			// players, in BB or M as IsEffStackOnFirstActionInBB selects.
			if (!displayOptions.IsIgnored && displayOptions.InitialPlayersRange.Contains(hand.ActivePlayersCount)
                                          && displayOptions.BBRange.Contains(hand.BBAmount)
                                          && (displayOptions.Position & player.Position) > 0
                                          && ((hero != null && (displayOptions.HerosPosition & hero.Position) > 0) || ((hero == null || hero.IsSittingOut) && displayOptions.HerosPosition == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB)))
                                          && displayOptions.InitialStacksizeInMRange.Contains(player.InitialStacksizeInM)
                                          && displayOptions.InitialStacksizeInBBRange.Contains(player.InitialStacksizeInBB)
                                          && displayOptions.EffInitialStacksizeInMRange.Contains(player.EffInitialStacksizeInM)
                                          && displayOptions.EffInitialStacksizeInBBRange.Contains(player.EffInitialStacksizeInBB)
                                          && displayOptions.EffInitialStackAmongNextPlayersInBB.Contains(player.EffStackAmongNextPlayersInBB)
                                          && displayOptions.EffInitialStackAmongNextPlayersInM.Contains(player.EffStackAmongNextPlayersInM)
                                          && displayOptions.HandsRange.Contains(playerHandsCount)
                                          && (!displayOptions.IsInPositionToHero || (hero != null && player.Position.IsInPosition(hero.Position, hand.ActivePlayersCount, hand.HasStraddle)))
                                          && (!displayOptions.IsOutOfPositionToHero || (hero != null && !player.Position.IsInPosition(hero.Position, hand.ActivePlayersCount, hand.HasStraddle)))
                                          && (!displayOptions.IsReg || playerIsFish == false)
                                          && (!displayOptions.IsFish || playerIsFish)
                                          && ((hero != null && displayOptions.HerosInitialStacksizeInBBRange.Contains(hero.InitialStacksizeInBB)) || (hero == null && displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf))
                                          && ((hero != null && displayOptions.HerosInitialStacksizeInMRange.Contains(hero.InitialStacksizeInM)) || (hero == null && displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf))
										  && (!displayOptions.IsInPositionToHeroPreflop || (hero != null && StraddleHelper.ActsLastPreflop(hand.HasStraddle, player, hero)))
										  && (!displayOptions.IsOutOfPositionToHeroPreflop || (hero != null && StraddleHelper.ActsLastPreflop(hand.HasStraddle, hero, player)))
                                          && (!displayOptions.IsZoom || hand.IsZoom)
										  && (!displayOptions.IsPacific || hand.Room == Rooms.Pacific)
										  && displayOptions.Ante.Contains(hand.Ante)
                                          && HitsOpportunities(displayOptions, gameTypeStatData, contextFilterId)
										  && (displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInBB.Contains(Math.Min(player.InitialStacksizeInBB, hero.InitialStacksizeInBB)))) 
										  && (displayOptions.EffInitialStackVsHeroInM.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInM.Contains(Math.Min(player.InitialStacksizeInM, hero.InitialStacksizeInM))))
										  && displayOptions.Chipsum.Contains(hand.Chipsum)
										  && (displayOptions.IncludingRooms == null || displayOptions.IncludingRooms.Contains(hand.Room))
										  && (displayOptions.ExcludingRooms == null || !displayOptions.ExcludingRooms.Contains(hand.Room))
										  && (!displayOptions.IsNotPacific || hand.Room != Rooms.Pacific)
										  && (displayOptions.EffStackOnFirstActionRange.IsZeroToInf || (player.IsFirstToActInHand && displayOptions.EffStackOnFirstActionRange.Contains(displayOptions.IsEffStackOnFirstActionInBB ? player.EffInitialStacksizeInBB : player.EffInitialStacksizeInM)))
                                          && (!displayOptions.PlayerPostedStraddle || player.PostedStraddle)
                                          && (!displayOptions.HeroPostedStraddle || (hand.PlayerOnStraddle != null && hand.PlayerOnStraddle.IsHero))
                                          && (!displayOptions.HandHasStraddle || hand.HasStraddle) 
										  && (!displayOptions.HandHasNotStraddle || !hand.HasStraddle)
                                          && (!displayOptions.PlayerNotPostedStraddle || !player.PostedStraddle))
	        {
		        return true;
	        }

	        return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitsInitialOptionsBasedOnPreviousHand(ParseAndProcess.Hand hand, ParseAndProcess.PlayerInHand player, ParseAndProcess.PlayerInHand hero,
			DisplayOptions displayOptions, int handsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
			// These are the same gates as the hand-start path, applied to next-hand estimates.
			// Stacks are divided by M or BBAmount and then passed through RoundDeviation. For
			// example, an estimated stack of 3000 with BBAmount 100 gives 30 before rounding. A
			// non-null hero is always checked by estimated position, and sitting out is not
			// considered.
			if (!displayOptions.CanHitOnHandStart() || displayOptions.IsIgnored || displayOptions.FiltersToHit.Count > 0
			    || !displayOptions.InitialPlayersRange.Contains(hand.ActivePlayersCount) || !displayOptions.BBRange.Contains(hand.BBAmount)
			    || (displayOptions.Position & player.EstimatedPositionInNextHand) == 0
			    || hero == null && displayOptions.HerosPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB)
			    || hero != null && (displayOptions.HerosPosition & hero.EstimatedPositionInNextHand) == 0
			    || !displayOptions.InitialStacksizeInMRange.Contains((player.EstimatedInitialStackInNextHand / hand.M).RoundDeviation())
			    || !displayOptions.InitialStacksizeInBBRange.Contains((player.EstimatedInitialStackInNextHand / hand.BBAmount).RoundDeviation())
			    || !displayOptions.EffInitialStacksizeInBBRange.Contains((player.EstimatedEffInitialStackInNextHand / hand.BBAmount).RoundDeviation()))
				return false;

			// The effective stack in M is checked separately, after the BB-based stack gates.
			if (!displayOptions.EffInitialStacksizeInMRange.Contains((player.EstimatedEffInitialStackInNextHand / hand.M).RoundDeviation())) return false;

            // Player and hero stacks are compared as the smaller of their estimated stacks. For
            // example, 2500 and 4000 with BBAmount 100 give 25 BB. A restricted range always
            // rejects a missing hero.
            if (!displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf)
				if (hero == null || !displayOptions.EffInitialStackVsHeroInBB.Contains((Math.Min(player.EstimatedInitialStackInNextHand, hero.EstimatedInitialStackInNextHand) / hand.BBAmount).RoundDeviation()))
					return false;
			
			if (!displayOptions.EffInitialStackVsHeroInM.IsZeroToInf)
				if (hero == null || !displayOptions.EffInitialStackVsHeroInM.Contains((Math.Min(player.EstimatedInitialStackInNextHand, hero.EstimatedInitialStackInNextHand) / hand.M).RoundDeviation())) return false;
            
            // The hero stack ranges are only enforced when restricted, and then they require a
            // hero.
            if (!displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf)
				if (hero == null || !displayOptions.HerosInitialStacksizeInBBRange.Contains((hero.EstimatedInitialStackInNextHand / hand.BBAmount).RoundDeviation())) return false;
			 
            if (!displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf)
				if (hero == null || !displayOptions.HerosInitialStacksizeInMRange.Contains((hero.EstimatedInitialStackInNextHand / hand.M).RoundDeviation())) return false;
            
            if (!displayOptions.HandsRange.Contains(handsCount)) return false; 
            // The in-position test uses the estimated active player count for the next hand, but
            // the current hand's HasStraddle.
            if (displayOptions.IsInPositionToHero)
				if (hero == null || !player.EstimatedPositionInNextHand.IsInPosition(hero.EstimatedPositionInNextHand, hand.EstimatedActivePlayersCountInNextHand, hand.HasStraddle)) return false;
			if (displayOptions.IsOutOfPositionToHero)
				if (hero == null || player.EstimatedPositionInNextHand.IsInPosition(hero.EstimatedPositionInNextHand, hand.EstimatedActivePlayersCountInNextHand, hand.HasStraddle)) return false;
			if (displayOptions.IsReg && playerIsFish) return false;
			if (displayOptions.IsFish && !playerIsFish) return false;
			// Unlike the hand-start path, preflop order is decided by comparing Positions enum
			// values. In-position requires the player's estimated value to be strictly below the
			// hero's.
			if (displayOptions.IsInPositionToHeroPreflop)
				if (hero == null || player.EstimatedPositionInNextHand >= hero.EstimatedPositionInNextHand) return false;
			// Out-of-position requires the player's estimated value to be strictly above the
			// hero's, so equal values fail both tests.
			if (displayOptions.IsOutOfPositionToHeroPreflop)
				if (hero == null || player.EstimatedPositionInNextHand <= hero.EstimatedPositionInNextHand) return false;
			if (displayOptions.IsZoom && !hand.IsZoom) return false;
			if (displayOptions.IsPacific && hand.Room != Rooms.Pacific) return false;
			if (!displayOptions.Ante.Contains(hand.Ante)) return false;
            // Opportunities use the same filter id fallback as on the hand-start path.
            if (!HitsOpportunities(displayOptions, gameTypeStatData, contextFilterId)) return false;
			if (!displayOptions.Chipsum.Contains(hand.Chipsum)) return false;
			if (displayOptions.IncludingRooms != null && !displayOptions.IncludingRooms.Contains(hand.Room)) return false;
			if (displayOptions.ExcludingRooms != null && displayOptions.ExcludingRooms.Contains(hand.Room)) return false;
			if (displayOptions.IsNotPacific && hand.Room == Rooms.Pacific)
				return false;

			// Reaching this line means every gate passed, so the result equals CanHitOnHandStart,
			// which was already required to be true at the top.
			return displayOptions.CanHitOnHandStart();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitsDynamicOptions(DisplayOptions options, PlayerDynamicDisplayData data)
        {
            // Null options count as always matching, and this is checked before IsIgnored is read.
            // Ignored options or missing data never match.
            if (options == null) return true; 
			if (options.IsIgnored) return false;
			if (data == null) return false;

			// In AND mode every id in FiltersToHit must appear in HitedDisplayFiltersIds. For
			// example, filters {3,5} with hits {3} fail here.
			if (options.FiltersToHit.Count > 0 && !options.IsIncludingFiltersOR && !options.FiltersToHit.All(x => data.HitedDisplayFiltersIds.Contains(x)))
				return false;
			
			// In OR mode one hit is enough, so filters {3,5} with hits {3} pass.
			if (options.FiltersToHit.Count > 0 && options.IsIncludingFiltersOR && !options.FiltersToHit.Any(x => data.HitedDisplayFiltersIds.Contains(x)))
				return false;

			// In AND mode the options are rejected only when every excluding filter was hit, so
			// {3,5} with hits {3} is kept.
			if (options.ExcludingFilters.Count > 0 && !options.IsExcludingFiltersOR && options.ExcludingFilters.All(x => data.HitedDisplayFiltersIds.Contains(x)))
				return false;

			// In OR mode any hit excluding filter rejects, so {3,5} with hits {3} is rejected.
			if (options.ExcludingFilters.Count > 0 && options.IsExcludingFiltersOR && options.ExcludingFilters.Any(x => data.HitedDisplayFiltersIds.Contains(x)))
				return false;


			if (options.IsPlayerDidOpenRaise && !data.OpenRaisedPreflop) return false;
            if (options.IsPlayerDidCallOpenRaise && !data.CalledOpenRaisePreflop) return false;
            if (options.IsPlayerDidCall3bet && !data.Called3betPreflop) return false;
            // The global HideHudIfFolded setting hides folded players even when the option's own
            // flag is off.
            if ((options.HideWhenPlayerFolded || Config.ConfigHudGeneral.I.HideHudIfFolded) && data.IsFolded) return false;
            if (options.IsPlayerDid3bet && !data.Did3betPreflop) return false;


            // Each of the four streets needs its own Show flag. A CurrentStreet outside these four
            // passes this check.
            if (data.CurrentStreet == Streets.Preflop && !options.ShowOnPreflop
                || data.CurrentStreet == Streets.Flop && !options.ShowOnFlop
                || data.CurrentStreet == Streets.Turn && !options.ShowOnTurn
                || data.CurrentStreet == Streets.River && !options.ShowOnRiver) return false;

            if (options.IsHuOnFlop && !data.IsHeadsUpOnFlop) return false;
            // A players-left range of IsFrom2To10 skips the players-left test. A restricted
            // first-action range rejects data with no BB value, then tests the BB or M value as
            // IsEffStackOnFirstActionInBB selects.
            if ((!options.PlayersLeftRange.IsFrom2To10
                && !options.PlayersLeftRange.Contains(data.PlayersLeftCount))
                || (!options.EffStackOnFirstActionRange.IsZeroToInf
                    && (!data.EffStackOnFirstActionInBB.HasValue
                        || !options.EffStackOnFirstActionRange.Contains(options.IsEffStackOnFirstActionInBB
                            ? data.EffStackOnFirstActionInBB.Value
                            : data.EffStackOnFirstActionInM.Value)))) return false;

            // The VPIP-based effective stack check follows the same rule: an unrestricted range
            // passes, and a missing BB value fails.
            if (options.EffStackOnFirstActionAmongVpipedRange.IsZeroToInf) return true;
            if (!data.EffStackOnFirstActionAmongVpipedInBB.HasValue) return false;
            return options.EffStackOnFirstActionAmongVpipedRange.Contains(options.IsEffStackOnFirstActionAmongVpipedInBB
                ? data.EffStackOnFirstActionAmongVpipedInBB.Value
                : data.EffStackOnFirstActionAmongVpipedInM.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static bool HitsOpportunities(this DisplayOptions displayOptions, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // When neither the options nor the context name a filter, opportunities are not
            // checked at all.
            if (displayOptions.OpportuniesFilterId == 0 && contextFilterId == 0) return true;
            if (displayOptions.Opportunities.IsZeroToInf) return true;
            // Missing stat data counts as zero opportunities, so only a range containing 0 passes.
            if (gameTypeStatData == null) return displayOptions.Opportunities.Contains(0);
            // The options' own filter id takes precedence over the context one. For example,
            // OpportuniesFilterId 0 with contextFilterId 7 queries GetOpportunities(7).
            return displayOptions.Opportunities
                .Contains(gameTypeStatData.GetOpportunities(displayOptions.OpportuniesFilterId == 0
                    ? contextFilterId
                    : displayOptions.OpportuniesFilterId));
        }
    }
}
