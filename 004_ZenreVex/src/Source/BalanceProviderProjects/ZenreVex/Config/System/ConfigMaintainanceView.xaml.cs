namespace ZenreVex.Config
{
	using System.Windows.Controls;

	public partial class ConfigMaintainanceView : UserControl
	{
		public ConfigMaintainanceView()
		{
			this.InitializeComponent();
		}
	}
}
