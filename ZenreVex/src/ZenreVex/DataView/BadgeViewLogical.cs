/*
 * Builds the WPF element for one badge. An image badge becomes a square Border, sized by the
 * configured badge size, holding an optional image. A text badge becomes a Border around a
 * TextBlock styled with the badge's font options. Both take the badge's background and border
 * options, and both show the badge name as a tooltip only when DisplayTooltip is set.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	///     For displaying badge
	/// </summary>
	public partial class BadgeViewLogical : FrameworkElementLogical
	{
		readonly Badge badge;
		public static ImageCache ImageCache = Workflow.Get<ImageCache>();
		public bool DisplayTooltip;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			Border border;

			if (!badge.IsText)
			{
				border = new Border().WithBorderOptions(badge.Border);
				border.Height = ConfigDataViewGeneral.I.BadgesSize;
				border.Width = ConfigDataViewGeneral.I.BadgesSize;
				Image image = null;

				// The image stays null when no file name is set or the file is absent, so only the
				// background shows.
				if (badge.ImageFileName != null && File.Exists(badge.ImageFilePath))
				{
					image = new Image();
					image.Source = new BitmapImage(new System.Uri(badge.ImageFilePath));
				}

				border.Child = image;
				border.Background = badge.Background.ToBrush();
			}
			else
			{
				// Text badges return here with their tooltip set inline, so the check below
				// affects only image badges.
				return new Border
					{
						Child = new TextBlock {Text = badge.Text}
							.WithFontOptions(badge.FontOptions),
						Background = badge.Background.ToBrush(),
						ToolTip = DisplayTooltip ? badge.Name : null
					}
					.WithBorderOptions(badge.Border);
			}

			if (DisplayTooltip)
			{
				border.ToolTip = badge.Name;
			}

			return border;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return $"[B: {badge?.Name}]";
		}
	}
}
