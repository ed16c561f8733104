/*
 * A Border that measures as 0×0 when its child fits within the border lines alone, and draws
 * nothing while its ActualHeight IsAlmostZero, so an empty one leaves no frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
	public class BorderlessEmptyBorder : Border
	{
		protected override Size MeasureOverride(Size constraint)
		{
			var result = base.MeasureOverride(constraint);

			if (result.Width <= BorderThickness.Left + BorderThickness.Right || result.Height <= BorderThickness.Top + BorderThickness.Bottom)
				result = new Size(0, 0);
			return result;
		}

		protected override void OnRender(DrawingContext dc)
		{
			if (!this.ActualHeight.IsAlmostZero())
				base.OnRender(dc);
		}
	}
}
