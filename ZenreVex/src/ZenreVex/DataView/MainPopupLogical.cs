/*
 * Builds the main statistics popup view for a player and refreshes it when a relevant hand
 * arrives. GetRootView wraps Data and Context in a MainPopupViewModel and copies the background
 * and tab placement from the inherited Popup settings, so both properties must be set before it is
 * called. UpdateTabStatsControl redraws the tree on the dispatcher only while auto import is
 * running and the hand involves this popup's player.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
namespace ZenreVex.DataView
{
	public partial class MainPopupLogical : PopupViewLogical
	{
		private StatisticsViewData data = default;
		private StatisticsViewContext context = default;
		public StatisticsViewData Data
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return data;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				data = value;
			}
		}
		public StatisticsViewContext Context
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return context;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				context = value;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			// The tab strip side follows TabsPlacement: TopLeft gives Top, LeftTop gives Left, and
			// every other value gives Bottom.
			return new MainPopupView
			{
				DataContext = new MainPopupViewModel(Data, Context),
				Background = Popup.Background.ToBrush(),
				TabsPlacement = Popup.TabsPlacement,
				TabStripPlacement = Popup.TabsPlacement == PopupTabsPlacement.TopLeft ? System.Windows.Controls.Dock.Top : Popup.TabsPlacement == PopupTabsPlacement.LeftTop ? System.Windows.Controls.Dock.Left : System.Windows.Controls.Dock.Bottom,
				IsContentSwitchAnimated = false
			};
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateTabStatsControl(Hand hand)
		{
			if (!AutoImportWorker.IsStarted)
			{
				return;
			}
			// A hand with no player whose nickname matches Data.Nickname leaves the view as it is.
			if (!hand.Players.Any(x => x.Nickname == Data.Nickname))
			{
				return;
			}
			Common.DispatcherHelper.Invoke(() => ManualTreeHelper.UpdateVisualTree(this, null), DispatcherPriority.Normal);
		}
	}
}
