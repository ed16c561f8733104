/*
 * Records which game numbers were dealt at each table window and looks a window up by game number.
 * Processed hands of the PartyPoker room feed the map through the private handler, and lookups
 * scan every window's set under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud;

public partial class TableByGamenumberProvider
{
	/// <summary>
	/// Keyed by window handle; sets are never pruned, so the map grows with each distinct hand.
	/// </summary>
	private readonly Dictionary<nint, HashSet<long>> hwndByGameNumber = new Dictionary<nint, HashSet<long>>();

	private readonly object sync = new object();

	[MethodImpl(MethodImplOptions.NoInlining)]
	public nint? GetTableHwnd(long gameNumber)
	{
		lock (sync)
		{
			// Linear scan across all windows; if two windows hold the same game number, dictionary
			// order decides which is returned.
			KeyValuePair<nint, HashSet<long>> keyValuePair = hwndByGameNumber.FirstOrDefault((KeyValuePair<nint, HashSet<long>> x) => x.Value.Contains(gameNumber));
			nint key = keyValuePair.Key;
			// A missing game number yields the default pair whose key is zero, so that case
			// returns null, as would a zero handle.
			if (key == IntPtr.Zero)
			{
				return null;
			}
			return key;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DynamicHandProcessedHandler(long gameNumber, nint tableHwnd)
	{
		lock (sync)
		{
			// The first hand from a window creates its set.
			if (!this.hwndByGameNumber.ContainsKey(tableHwnd))
			{
				this.hwndByGameNumber.Add(tableHwnd, new HashSet<long> { gameNumber });
			}
			else
			{
				if (this.hwndByGameNumber[tableHwnd].Contains(gameNumber))
				{
					return;
				}
				this.hwndByGameNumber[tableHwnd].Add(gameNumber);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void DynamicHandProcessedHandler(DynamicHandData handData)
	{
		if (handData.Room == Rooms.PartyPoker)
		{
			DynamicHandProcessedHandler(handData.GameNumber, handData.TableHwnd);
		}
	}
}
