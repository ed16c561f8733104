using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	public partial class DeanonimManager
	{
		/// <summary>
		/// One seat-indexed array per table window. Each is sized TableSize + 1, so seat numbers up
		/// to TableSize index it directly.
		/// </summary>
		private readonly Dictionary<IntPtr, string[]> realNicknamesByTable;

		private readonly object syncRoot;

		private readonly TableByGamenumberProvider tableByGamenumberProvider;

		/// <summary>
		/// Null for a table with no imported hand, a seat past the array, or an empty seat. A
		/// negative seat throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetRealNickname(IntPtr tableHwnd, int seatNmb)
		{
			lock (syncRoot)
			{
				string[] value = realNicknamesByTable.GetValue(tableHwnd);
				if (value == null) return null;
				if (value.Length <= seatNmb) return null;
				return value[seatNmb];
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void HandAutoImportedGlobalHandler(Hand hand)
		{
			if (hand.Room != Rooms.PartyPoker)
			{
				return;
			}
			lock (syncRoot)
			{
				// A hand whose game number the provider can't map to a table is skipped.
				IntPtr? intPtr = tableByGamenumberProvider.GetTableHwnd(hand.GameNumber);
				if (intPtr.HasValue)
				{
					// Each import replaces the table's whole array, so players who left drop out.
					// A seat above TableSize throws and stops the hand.
					string[] array = new string[hand.TableSize + 1];
					foreach (PlayerInHand player in hand.Players)
					{
						array[player.SeatNmb] = player.Nickname;
					}
					realNicknamesByTable.AddOrSet(intPtr.Value, array);
				}
			}
		}
	}
}
