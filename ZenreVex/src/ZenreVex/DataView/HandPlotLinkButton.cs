/*
 * Shows a link icon with a caption, and while a hand history is being posted it shows a spinning
 * progress ring instead. GetLinkExecute drives this: it sets IsPosting to true, waits for the hand
 * history post to return a URL, opens that URL when one came back, and then sets IsPosting to
 * false to put the icon and caption back.
 */
using Common;
using Common.Helpers;
using Gurock.SmartInspect;
using ObteTia;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace ZenreVex.DataView
{
	public partial class HandPlotLinkButton: Button
	{
		readonly HandPlotInfo hand;

		public bool IsPosting
		{
			get { return this.isPosting; }
			set
			{
				this.isPosting = value;

				if (value)
				{
					// The current padding is saved so the idle state can restore it. Width and
					// Height are pinned to the rendered size so the 16-pixel ring does not shrink
					// the button.
					this.initialPadding = this.Padding;
					this.Height = this.ActualHeight;
					this.Width = this.ActualWidth;
					this.Content = new ProgressRing
					{
						IsActive = true,
						Width = 16,
						Height = 16,
						Foreground = Brushes.Black,
						Padding = new Thickness(0)
					};
				}
				else
				{
					// The saved padding is applied only when it is not the default value.
					if (!this.initialPadding.IsDefault())
						this.Padding = this.initialPadding;
					// Setting NaN drops the sizes pinned during posting, so the button sizes
					// itself to the icon and caption again.
					this.Width = double.NaN;
					this.Height = double.NaN;
					this.Content = new StackPanel { Orientation = Orientation.Horizontal }.WithChildren(
						new Image
						{
							Source = new BitmapImage(new Uri("pack://application:,,,/ZenreVex;component/Resources/Icons/AltaNor/HandView/link-ico.png")),
							Width = 15,
							Height = 15
						}.AlignLeftCenter(),
						new TextBlock
						{
							Foreground = Brushes.Black,
							FontSize = HandPlotView.ButtonsFont.FontSize,
							Text = PropertiesHelper<ZenreVex.Properties.Common>.GetValue("GetLink").ToUpper()
						}.WithMargin(8, 0, 0, 0).AlignLeftCenter());
				}
			}
		}

		public async void GetLinkExecute()
		{
			this.IsPosting = true;

			string url = await HandPostService.Post(this.hand.HandHistory);

			// A blank or empty result opens nothing, but the button still leaves the posting
			// state.
			if (!string.IsNullOrWhiteSpace(url))
			{
				UrlHelper.OpenUrl(url);
			}

			this.IsPosting = false;
		}

		Thickness initialPadding;
		bool isPosting;

	}
}
