/*
 * Places a HUD inside the table's HUD area. The area is the table plus a gap on each side. The
 * position starts from a seat origin (PokerMaster has its own table), is scaled to the table and
 * moved by the gap. Then a user delta, stored as a fraction of the table size, is added. If the
 * result falls outside the area, the matching user deltas are deleted and saved, and the position
 * without the delta is returned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Hud.Entities;
using ZenreVex.PokerMaster;
using ZenreVex.Poker;
namespace ZenreVex.Hud
{
	public class HudDeltaHelper
	{
		[MethodImpl]
		public static Point GetPosition(HudDeltaParams pars, Size tableWindowAreSize, double hudAreaGapX, double hudAreaGapY)
		{
			var delta = ConfigHudDeltas.I.GetDelta(pars);
			var origin = pars.Room != Rooms.PokerMaster
				? HudOriginsProvider.GetOrigin(pars.SeatNmb, pars.TableSize)
				: ConfigPokerMaster.I.GetHudOrigin(pars.TableSize, pars.SeatNmb);
			var position = origin.Scale(tableWindowAreSize.Width, tableWindowAreSize.Height)
				.Shift(hudAreaGapX, hudAreaGapY)
				.Shift(delta.X * tableWindowAreSize.Width, delta.Y * tableWindowAreSize.Height);
			if (IsInVisibleArea(position, tableWindowAreSize, hudAreaGapX, hudAreaGapY))
				return position;

			// Drops every saved delta that matches these parameters, so later calls fall back to
			// the plain origin.
			ConfigHudDeltas.I.HudUserDeltas.RemoveAll(x => x.Hits(pars));
			ConfigHudDeltas.I.Save();
			return origin.Scale(tableWindowAreSize.Width, tableWindowAreSize.Height).Shift(hudAreaGapX, hudAreaGapY);
		}

		[MethodImpl]
		public static bool IsInVisibleArea(Point point, Size tableWindowAreaSize, double hudAreaGapX, double hudAreaGapY)
		{
			var hudAreaSize = GetHudAreaSize(tableWindowAreaSize, hudAreaGapX, hudAreaGapY);
			// Bounds are inclusive: a point on the area's edge still counts as visible.
			return 0 <= point.X && point.X <= hudAreaSize.Width && 0 <= point.Y && point.Y <= hudAreaSize.Height;
		}

		[MethodImpl]
		public static Size GetHudAreaSize(Size tableWindowAreaSize, double hudAreaGapX, double hudAreaGapY)
		{
			// With an 800x600 table and gaps 20 and 10, the area is 840x620.
			return new Size(tableWindowAreaSize.Width + 2 * hudAreaGapX, tableWindowAreaSize.Height + 2 * hudAreaGapY);
		}

		[MethodImpl]
		public static Point GetDeltaToHitVisibleArea(Point position, Size hudAreaSize)
		{
			// Clamps into the area: (-15, 700) in 840x620 becomes (0, 620), so the returned delta
			// is (15, -80).
			var pointToHit = new Point(Math.Max(0, Math.Min(position.X, hudAreaSize.Width)), Math.Max(0, Math.Min(position.Y, hudAreaSize.Height)));
			return new Point(pointToHit.X - position.X, pointToHit.Y - position.Y);
		}
	}
}
