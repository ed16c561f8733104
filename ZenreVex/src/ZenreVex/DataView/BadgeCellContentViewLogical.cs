/*
 * Shows a badge inside a cell and lets activation calls switch it on and off. OnBadgeActivated and
 * OnBadgeDeactivated change IsVisible and set RequiresUpdate only when the visibility actually
 * changes. GetRootView then builds a BadgeViewLogical for the cell's badge while visible, or a
 * collapsed placeholder element otherwise.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	///     For displaying badge as cell content
	/// </summary>
	public partial class BadgeCellContentViewLogical : FrameworkElementLogical
	{
		private static BadgesCache badgesCache = Workflow.Get<BadgesCache>();
		private readonly BadgeCellContent badgeCellContent;
		public bool IsVisible;

		private StatisticsViewContext Context;
		private readonly StatisticsViewData statData;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnBadgeDeactivated()
		{
			if (IsVisible)
			{
				IsVisible = false;
				RequiresUpdate = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnBadgeActivated()
		{
			if (!IsVisible)
			{
				IsVisible = true;
				RequiresUpdate = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			if (IsVisible)
			{
				// The tooltip shows unless a popup is assigned with a nonzero id. For example,
				// IsPopupAssigned true with AssignedPopupId 7 hides it, while AssignedPopupId 0
				// still shows it.
				return SetProperties(new BadgeViewLogical(badgeCellContent.Badge)
				{ DisplayTooltip = !badgeCellContent.IsPopupAssigned || badgeCellContent.AssignedPopupId == 0 }.GetRootView());
			}
			else
			{
				return new FrameworkElement { Visibility = Visibility.Collapsed };
			}
		}		
	}
}
