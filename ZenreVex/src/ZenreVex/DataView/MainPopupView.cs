/*
 * A tab control for the main popup window. Once its template is applied, it wires the template's
 * close button to close the hosting window. It also forwards the window's Closing event to the
 * view model's colour marker dialog. When the view model's context is a range research report, it
 * pins the window.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ObteTia;

namespace ZenreVex.DataView
{
	public class MainPopupView : MaterialTabControl
	{
		private Button CloseButton => (Button)GetTemplateChild("PART_CloseButton");

		private Button MinimizeButton => (Button)GetTemplateChild("PART_MinimizeButton");

		/// <summary>
		/// Defaults to TopLeft when no value is set.
		/// </summary>
		public static readonly DependencyProperty TabsPlacementProperty = DependencyProperty.Register(nameof(TabsPlacement), typeof(PopupTabsPlacement), typeof(MainPopupView), new PropertyMetadata(PopupTabsPlacement.TopLeft));

		public PopupTabsPlacement TabsPlacement
		{
			get { return (PopupTabsPlacement)GetValue(TabsPlacementProperty); }
			set { SetValue(TabsPlacementProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Template parts such as PART_CloseButton can only be reached once the template is
			// applied, so the handlers are attached here.
			CloseButton.Click += (a, b) =>
			{
				this.FindParentWindow().Close();
			};

			// the colour marker chosen in the head is kept for the player when the popup closes
			this.FindParentWindow().Closing += (a, b) => DataContext.Cast<MainPopupViewModel>()?.ColorMarkerDialog.OnParentWindowClosing();

			// Comparing with true makes a null result from Cast skip pinning instead of throwing.
			if (DataContext.Cast<MainPopupViewModel>()?.Context.IsRangeResearchReport == true)
			{
				PinableWindowHelper.SetIsPinned(this.FindParentWindow(), true);
			}
		}
	}
}
