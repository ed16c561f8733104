using System;
using System.Runtime.CompilerServices;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	public partial class StatPageItem
	{
		/// <summary>A new item of a stat page, with an id of its own in the page (the HUD keeps each item's place by it).</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPageItem()
		{
			// Every new item gets its own IdInPage. The content constructor chains here, so it
			// gets one too.
			IdInPage = Guid.NewGuid();
		}

		/// <summary>A new item of a stat page that shows the content given (a table, a popup, a diagram, notes, hands).</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPageItem(ProtoObject content) : this()
		{
			// Bounds, display options and border stay unset.
			Content = content;
		}
	}
}
