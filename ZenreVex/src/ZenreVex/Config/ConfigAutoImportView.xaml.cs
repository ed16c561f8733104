using System.Windows.Controls;

namespace ZenreVex.Config
{
	/// <summary>
	/// Interaction logic for ConfigAutoImportView.xaml
	/// </summary>
	public partial class ConfigAutoImportView : UserControl
	{
		public ConfigAutoImportView()
		{
			// Loads the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
