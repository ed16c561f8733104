/*
 * Computes the screen rectangle a HUD may occupy around a table window, relative to a base table
 * size of 792 by 546. With scaling on, each scale factor is clamped to a configured minimum, and
 * the prescaled width, height and gaps are divided by the clamped factor so that multiplying the
 * width and height by it gives back the real table size. With scaling off, the area is the table
 * rectangle grown by the gaps on every side.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Entities;

namespace ZenreVex.Hud;

public static class HudScaleHelper
{
	public static Size BaseTableSize = new Size(792.0, 546.0);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static double GetScaleRatio(double tableClientWidth)
	{
		return tableClientWidth / BaseTableSize.Width;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static HudTableArea GetHudTableArea(Rect tableArea)
	{
		// Tables at least as tall as they are wide are never scaled, whatever the configuration
		// flag says.
		if (tableArea.Width <= tableArea.Height)
		{
			return GetHudTableArea(tableArea, toScaleHud: false, ConfigHudGeneral.I.MinHudScaleRatio, ConfigHudGeneral.I.HudAreaGapX, ConfigHudGeneral.I.HudAreaGapY);
		}
		return GetHudTableArea(tableArea, ConfigHudGeneral.I.EnableHudScaling, ConfigHudGeneral.I.MinHudScaleRatio, ConfigHudGeneral.I.HudAreaGapX, ConfigHudGeneral.I.HudAreaGapY);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static HudTableArea GetHudTableArea(Rect tableArea, bool toScaleHud, double minScaleRatio, double gapX, double gapY)
	{
		if (toScaleHud)
		{
			HudTableArea hudTableArea = new HudTableArea
			{
				ScaleX = Math.Max(minScaleRatio, tableArea.Width / BaseTableSize.Width),
				ScaleY = Math.Max(minScaleRatio, tableArea.Height / BaseTableSize.Height)
			};
			// Example: a 396-wide table gives ratio 0.5; with minimum 0.75 ScaleX is 0.75, the gap
			// factor is 0.5/0.75≈0.667 and the prescaled width below is 528, which times 0.75
			// returns 396.
			hudTableArea.PrescaledGapX = tableArea.Width / BaseTableSize.Width / hudTableArea.ScaleX * gapX;
			hudTableArea.PrescaledGapY = tableArea.Height / BaseTableSize.Height / hudTableArea.ScaleY * gapY;
			double width = tableArea.Width / BaseTableSize.Width / hudTableArea.ScaleX * BaseTableSize.Width;
			double height = tableArea.Height / BaseTableSize.Height / hudTableArea.ScaleY * BaseTableSize.Height;
			// Centred on the real table's centre, with the prescaled gap added on each side.
			hudTableArea.PrescaledArea = new Rect(tableArea.Center().X - hudTableArea.PrescaledGapX - width / 2.0, tableArea.Center().Y - hudTableArea.PrescaledGapY - height / 2.0, width + 2.0 * hudTableArea.PrescaledGapX, height + 2.0 * hudTableArea.PrescaledGapY);
			return hudTableArea;
		}
		// Unscaled example: an 800×600 table at (0,0) with gaps 10 and 20 gives a rect at
		// (-10,-20) sized 820×640.
		HudTableArea hudAreaForEachTable = new HudTableArea
		{
			PrescaledGapX = gapX,
			PrescaledGapY = gapY,
			PrescaledArea = new Rect(tableArea.Left - gapX, tableArea.Top - gapY, tableArea.Width + 2.0 * gapX, tableArea.Height + 2.0 * gapY)
		};
		return hudAreaForEachTable;
	}
}
