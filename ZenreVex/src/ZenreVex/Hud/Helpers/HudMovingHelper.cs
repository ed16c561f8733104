/*
 * Helpers for dragging HUD elements inside a parent Grid. Movement passes between views as
 * fractions of the table area: one method divides pixel deltas by the area, another multiplies
 * them back, and two clamp an element into the grid and report that correction as a fraction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Config;
using Common;

namespace ZenreVex.Hud.Helpers;

public static class HudMovingHelper
{
	public static void BindToMovingEvents(this UIElement el, MovingHelper.MovedEventHandler handler)
	{
		MovingHelper.SetEnabled(el, enabled: true);
		MovingHelper.SetMoveByLeftMouse(el, enabled: true);
		MovingHelper.SetMoveByRightMouse(el, enabled: true);
		MovingHelper.SetContainerType(el, MovingHelper.ContainerTypes.Parent);
		// The lambda reads the lock setting when it runs, not when the handler is bound.
		MovingHelper.SetCondition(el, () => !ConfigHudGeneral.I.IsHudLocked);
		MovingHelper.SetPublishBoolEventContinuosly(el, publish: true);
		MovingHelper.AddMovedHandler(el, handler);
	}

	public static Point GetDeltaRelativeSize(Rect tableArea, Point delta)
	{
		// Example: a 50 x 30 px drag on an 800 x 600 area gives (0.0625, 0.05).
		return new Point(delta.X / tableArea.Width, delta.Y / tableArea.Height);
	}

	public static bool IsOutParentGrid(FrameworkElement el)
	{
		Grid parentGrid = el.FindParent<Grid>();
		if (parentGrid == null)
		{
			throw new InvalidOperationException("Parent grid can't be null");
		}
		Thickness margin = el.Margin;
		if (margin.Left < 0.0)
		{
			return true;
		}
		margin = el.Margin;
		double right = margin.Left + el.ActualWidth;
		// The 1 px tolerance lets an element flush with the right or bottom edge count as inside.
		if (right - 1.0 > parentGrid.ActualWidth)
		{
			return true;
		}
		margin = el.Margin;
		double top = margin.Top;
		if (top < 0.0)
		{
			return true;
		}
		return top + el.ActualHeight - 1.0 > parentGrid.ActualHeight;
	}

	public static Point ShiftToVisibleArea(FrameworkElement el, Rect tableArea)
	{
		Grid parentGrid = el.FindParent<Grid>();
		if (parentGrid == null)
		{
			throw new InvalidOperationException("Parent grid can't be null");
		}
		Thickness margin = el.Margin;
		// Clamps Left to the range 0 to parent width minus element width minus 2, clamps Top the
		// same way by height, and sets Right and Bottom to 0.
		el.Margin = new Thickness(Math.Min(parentGrid.ActualWidth - el.ActualWidth - 2.0, Math.Max(0.0, el.Margin.Left)), Math.Min(parentGrid.ActualHeight - el.ActualHeight - 2.0, Math.Max(0.0, el.Margin.Top)), 0.0, 0.0);
		Thickness newMargin = el.Margin;
		// Reports the clamp as a table fraction; for example, Left −40 moved to 0 on an 800 px
		// wide area gives X 0.05.
		return new Point((newMargin.Left - margin.Left) / tableArea.Width, (newMargin.Top - margin.Top) / tableArea.Height);
	}

	public static void ShiftByRelativeDelta(FrameworkElement el, Rect tableArea, Point delta)
	{
		if (el != null)
		{
			el.ShiftMargin(tableArea.Width * delta.X, tableArea.Height * delta.Y);
		}
	}
}
