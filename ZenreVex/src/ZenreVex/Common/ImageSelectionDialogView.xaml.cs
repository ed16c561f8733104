/*
 * Dialog view that exposes an image path and a maximum display width and height as bindable
 * dependency properties. It also offers a command that asks the file dialog service for an image
 * file and stores the chosen path in ImagePath.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
	public partial class ImageSelectionDialogView
	{
		public static readonly DependencyProperty ImagePathProperty =
				DependencyProperty.Register ("ImagePath", typeof (string),
						typeof (ImageSelectionDialogView), new PropertyMetadata (null));

		public string ImagePath
		{
			get { return (string)this.GetValue (ImagePathProperty); }
			set { this.SetValue (ImagePathProperty, value); }
		}

		/// <summary>
		/// Both size limits default to 0.0 until set or bound.
		/// </summary>
		public static readonly DependencyProperty MaxImageHeightProperty =
			DependencyProperty.Register ("MaxImageHeight", typeof (double),
				typeof (ImageSelectionDialogView), new PropertyMetadata (0.0));

		public double MaxImageHeight
		{
			get { return (double)this.GetValue (MaxImageHeightProperty); }
			set { this.SetValue (MaxImageHeightProperty, value); }
		}

		public static readonly DependencyProperty MaxImageWidthProperty =
			DependencyProperty.Register ("MaxImageWidth", typeof (double),
				typeof (ImageSelectionDialogView), new PropertyMetadata (0.0));

		public double MaxImageWidth
		{
			get { return (double)this.GetValue (MaxImageWidthProperty); }
			set { this.SetValue (MaxImageWidthProperty, value); }
		}

		/// <summary>
		/// Each read of this property creates a new command instance.
		/// </summary>
		public ICommand ChangeImageCommand => new global::Common.RelayCommand(() =>
		{
			// Uses the shared image filter, and a null result leaves ImagePath unchanged.
			var result = Workflow.Get<IFileDialogs>().ChooseFiles(false, FileDialogHelper.ImageFilter);
			if (result == null)
			{
				return;
			}

			// Only the first returned path is used, and an empty result also leaves ImagePath as
			// it was.
			if (result.Any())
			{
				this.ImagePath = result.First();
			}
		});
	}
}
