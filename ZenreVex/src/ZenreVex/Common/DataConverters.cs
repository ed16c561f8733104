// Created at 10/06/2016
#region

using System;
using System.Globalization;
using System.Windows;
using Common;

#endregion

namespace ZenreVex.Common
{
	#region

	#endregion

	/// <summary>
	/// Puts the bound double into the Left edge of a Thickness and sets the other three edges to
	/// zero; a value that is not a boxed double fails at the cast.
	/// </summary>
	public class DoubleToThicknessLeftConverter : MarkupConverter
	{
		#region Methods

		public override object Convert(object value, Type targetType, object parameter,
		                               CultureInfo culture)
		{
			return new Thickness((double) value, 0, 0, 0);
		}

		#endregion
	}
}
