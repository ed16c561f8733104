/*
 * Builds the per-player snapshot a HUD shows for a hand in progress. It copies the player's
 * preflop action flags and the hand's street and player count, and it turns the player's filter
 * ids into a set. Two effective stacks are each expressed both in big blinds and in M, and a
 * missing stack stays missing.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.Hud
{
	public class PlayerDynamicDisplayDataHelper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static PlayerDynamicDisplayData GetData(Hand hand, PlayerInHand player, List<int> hitedDisplayFilters)
		{
			PlayerDynamicDisplayData data = new PlayerDynamicDisplayData
			{
				Player = player.Nickname.ToNicknameRoom(hand.Room),
				CurrentStreet = hand.LastStreet
			};
			// A null filter list becomes an empty set, so the result never carries a null set.
			data.HitedDisplayFiltersIds = ((hitedDisplayFilters != null) ? hitedDisplayFilters.ToHashSet() : new HashSet<int>());
			data.IsFolded = player.IsFolded;
			data.OpenRaisedPreflop = player.OpenRaisedPreflop;
			data.Called3betPreflop = player.Called3betPreflop;
			data.CalledOpenRaisePreflop = player.CalledOpenRaisePreflop;
			data.Did3betPreflop = player.Did3betPreflop;
			data.IsHeadsUpOnFlop = player.WasHuOnFlop;
			// Each of the four stack conversions follows one pattern: a null stack gives null, and
			// otherwise the stack is divided by the big blind or by M and then rounded. Example: a
			// stack of 1500 with a 100 big blind gives 15 BB before rounding.
			double? nullable = player.EffStackOnFirstAction;
			PlayerDynamicDisplayData playerDynamicDisplayData = data;
			double? num;
			if (!nullable.HasValue)
			{
				nullable = null;
				num = nullable;
			}
			else
			{
				nullable = player.EffStackOnFirstAction;
				num = (nullable.Value / hand.BBAmount).RoundDeviation();
			}
			playerDynamicDisplayData.EffStackOnFirstActionInBB = num;
			nullable = player.EffStackOnFirstAction;
			PlayerDynamicDisplayData playerDynamicDisplayData2 = data;
			double? num2;
			if (!nullable.HasValue)
			{
				nullable = null;
				num2 = nullable;
			}
			else
			{
				nullable = player.EffStackOnFirstAction;
				num2 = (nullable.Value / hand.M).RoundDeviation();
			}
			playerDynamicDisplayData2.EffStackOnFirstActionInM = num2;
			// Same pair of conversions for the effective stack counted among the players who put
			// money in voluntarily.
			nullable = player.EffStackAmongVpipedOnFirstAction;
			PlayerDynamicDisplayData playerDynamicDisplayData3 = data;
			double? num3;
			if (!nullable.HasValue)
			{
				nullable = null;
				num3 = nullable;
			}
			else
			{
				nullable = player.EffStackAmongVpipedOnFirstAction;
				num3 = (nullable.Value / hand.BBAmount).RoundDeviation();
			}
			playerDynamicDisplayData3.EffStackOnFirstActionAmongVpipedInBB = num3;
			nullable = player.EffStackAmongVpipedOnFirstAction;
			PlayerDynamicDisplayData playerDynamicDisplayData4 = data;
			double? num4;
			if (!nullable.HasValue)
			{
				nullable = null;
				num4 = nullable;
			}
			else
			{
				nullable = player.EffStackAmongVpipedOnFirstAction;
				num4 = (nullable.Value / hand.M).RoundDeviation();
			}
			playerDynamicDisplayData4.EffStackOnFirstActionAmongVpipedInM = num4;
			data.PlayersLeftCount = hand.PlayersLeftCount;
			// A hand with no hero counts as the hero having folded.
			data.IsHeroFolded = (!hand.HasHero || hand.GetHero().IsFolded);
			return data;
		}
	}
}
