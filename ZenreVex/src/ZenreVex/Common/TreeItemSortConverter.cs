/*
 * Wraps the bound list in a ListCollectionView sorted by TreeItemsSortComparer, so folders come
 * first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using Common;

namespace ZenreVex.Common
{
	public class TreeItemSortConverter : MarkupConverter
	{
		public override object Convert(
			object value, Type targetType, object parameter, CultureInfo culture)
		{
			return new ListCollectionView(value as IList)
			{
				CustomSort = new TreeItemsSortComparer()
			};
		}
	}
}
