/*
 * A popup window whose description panel can be shown or hidden, with the choice saved to
 * ConfigPopupsOnStats.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public partial class PopupWithDescriptionWindow : Window
	{
		/// <summary>
		/// Defaults to true, so the description shows until a value is set.
		/// </summary>
		public static readonly DependencyProperty IsDescriptionVisibleProperty = DependencyProperty.Register("IsDescriptionVisible", typeof(bool), typeof(PopupWithDescriptionWindow), new PropertyMetadata(true));

		public bool IsDescriptionVisible
		{
			get => (bool)GetValue(IsDescriptionVisibleProperty);
			set => SetValue(IsDescriptionVisibleProperty, value);
		}
		
		private void _showDescriptionButton_OnClick(object sender, RoutedEventArgs e)
		{
			IsDescriptionVisible = true;
			ConfigPopupsOnStats.I.IsDescriptionVisible = true;
			ConfigPopupsOnStats.I.Save();
			
			// Both handlers pin the window, whichever way the description was switched.
			PinableWindowHelper.SetIsPinned(this, true);
		}

		private void _hideDescriptionButton_OnClick(object sender, RoutedEventArgs e)
		{
			IsDescriptionVisible = false;
			ConfigPopupsOnStats.I.IsDescriptionVisible = false;
			ConfigPopupsOnStats.I.Save();
			
			PinableWindowHelper.SetIsPinned(this, true);
		}
	}
}
