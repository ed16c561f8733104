using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
	/// <summary>The points of a graph's line (GraphLineViewModel.Points) as a polyline draws them.</summary>
	public class PointsToPointCollectionConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything other than a sequence of points, null included, gives null instead of
			// throwing.
			return value is IEnumerable<Point> points ? new PointCollection(points) : null;
		}
	}
}
