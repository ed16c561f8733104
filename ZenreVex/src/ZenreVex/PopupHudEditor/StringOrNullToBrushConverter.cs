using System;
using System.Globalization;
using Common;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>A colour written as text ("#rrggbb", a name) to its brush; no colour (null or blank) gives no brush.</summary>
	public class StringOrNullToBrushConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var color = value as string;
			// Whitespace-only text counts as no colour as well, so it gives null instead of going
			// to ToBrush.
			return string.IsNullOrWhiteSpace(color) ? null : color.ToBrush();
		}
	}
}
