using System.ComponentModel;
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public partial class PopupWithDescriptionWindow
	{
		/// <summary>
		/// A stat's popup with the description of its filter beside it; the description is shown as the config
		/// last left it (the buttons show or hide it and keep the choice).
		/// </summary>
		public PopupWithDescriptionWindow(FrameworkElement popupView, FrameworkElement descriptionView)
		{
			InitializeComponent();
			PopupViewBorder.Child = popupView;
			DescriptionViewBorder.Child = descriptionView;

			// The handler is registered before IsDescriptionVisible is set from config, so that
			// assignment already updates the border. The explicit call below covers a value that
			// does not change.
			DependencyPropertyDescriptor.FromProperty(IsDescriptionVisibleProperty, typeof(PopupWithDescriptionWindow))
				.AddValueChanged(this, (s, e) => UpdateDescriptionVisibility());
			IsDescriptionVisible = ConfigPopupsOnStats.I.IsDescriptionVisible;
			UpdateDescriptionVisibility();
		}

		private void UpdateDescriptionVisibility()
		{
			// An empty description border stays collapsed even when the description is set to
			// visible.
			DescriptionViewBorder.Visibility = IsDescriptionVisible && DescriptionViewBorder.Child != null
				? Visibility.Visible
				: Visibility.Collapsed;
		}
	}
}
