namespace ZenreVex.Config
{
	using System.Windows;
	using System.Windows.Controls;

	public partial class ConfigMaintainanceView : UserControl
	{
		public ConfigMaintainanceView()
		{
			this.InitializeComponent();
			// Loaded can fire again each time the control re-enters the visual tree. OnLoaded does
			// nothing when the DataContext is of another type.
			this.Loaded += this.OnLoaded;
		}

		/// <summary>The filters' counts are taken each time the tab is shown.</summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			(this.DataContext as ConfigMaintainanceViewModel)?.FiltersMaintainance.OnLoaded();
		}
	}
}
