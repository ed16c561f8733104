using System;
using System.Collections;
using System.Collections.Generic;
using Common;

namespace ZenreVex.Common
{
	/// <summary>
	/// Sorts folders before other items, folders by name and other items by partial path, both
	/// ignoring case.
	/// </summary>
	public class TreeItemsSortComparer : IComparer, IComparer<ITreeItem> {
		public int Compare(object x, object y)
		{
			if (x is FolderTreeItem && y is FolderTreeItem)
				return string.Compare(x.Cast<FolderTreeItem>().FolderName, y.Cast<FolderTreeItem>().FolderName, StringComparison.OrdinalIgnoreCase);

			if (!(x is FolderTreeItem) && !(y is FolderTreeItem))
				return string.Compare(x.Cast<ITreeItem>().GetPartialPath(), y.Cast<ITreeItem>().GetPartialPath(), StringComparison.OrdinalIgnoreCase);
			
			if (x is FolderTreeItem)
				return -1;

			return 1;
		}

		/// <summary>
		/// Forwards to the object overload, so both sorting interfaces give the same order.
		/// </summary>
		public int Compare(ITreeItem x, ITreeItem y) => Compare(x, (object)y);
	}
}
