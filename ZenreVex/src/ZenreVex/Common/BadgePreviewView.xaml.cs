/*
 * Shows a live badge preview that is rebuilt whenever the view model, its font options or its
 * border raises a property change.
 */
using System.Windows;

using Common;

namespace ZenreVex.Common
{
	public partial class BadgePreviewView
	{
		private Config.BadgeViewModel ViewModel => this.DataContext.Cast<Config.BadgeViewModel>();

		public BadgePreviewView()
		{
			InitializeComponent();
			DataContextChanged += MainUC_OnLoaded;
		}

		private void MainUC_OnLoaded(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Runs on each DataContext change and subscribes to all three change sources before
			// drawing the first preview.
			this.ViewModel.PropertyChanged += this.OnPropertyChanged;
			this.ViewModel.FontOptions.PropertyChanged += this.OnPropertyChanged;
			this.ViewModel.Border.PropertyChanged += this.OnPropertyChanged;
			this.RebuildView();
		}

		private void RebuildView()
		{
			// Clones the model before handing it to GetModel and replaces RootBorder's child with
			// a freshly built view tree each time.
			this.RootBorder.Child = new DataView.BadgeViewLogical(this.ViewModel.GetModel(this.ViewModel.Model.CloneByProto<Model.Badge>())).GetRootView();
		}

		private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.RebuildView();
		}
	}
}
