/*
 * Remembers which table windows have shown zoom hands, filled from processed hands and queried by
 * window handle. Only zoom hands are recorded, so lookups return true or null, never false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud;

public partial class ZoomTablesProvider
{
	private IFindTable _tableFinder;

	private Dictionary<nint, bool> _data = new Dictionary<nint, bool>();

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void DynamicHandProcessedHandler(Hand h)
	{
		if (!h.IsZoom)
		{
			return;
		}
		lock (_data)
		{
			// A hand without a window handle gets one from the table finder, and the handle is
			// written back onto the hand.
			if (h.TableHwnd == IntPtr.Zero)
			{
				h.TableHwnd = _tableFinder.FindTable(h);
			}
			// The first sighting of a live window is kept; handles that are zero, already known or
			// no longer a window are skipped.
			if (h.TableHwnd != IntPtr.Zero && !_data.ContainsKey(h.TableHwnd) && WinApiHelper.IsWindow(h.TableHwnd))
			{
				_data.Add(h.TableHwnd, h.IsZoom);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool? IsZoomTable(nint tableHwnd)
	{
		lock (_data)
		{
			if (_data.TryGetValue(tableHwnd, out var value))
			{
				return value;
			}
			return null;
		}
	}
}
