using System.Windows.Controls;
using Common;
using ZenreVex.Hud.Indicators;

namespace ZenreVex.Hud
{
	public partial class PokerMasterReloginRequiredIndicatorView : UserControl
	{
		public PokerMasterReloginRequiredIndicatorView()
		{
			InitializeComponent();
			// Set after InitializeComponent; the view's bindings resolve against this shared
			// indicator.
			DataContext = Workflow.Get<PokerMasterReloginRequiredIndicator>();
		}
	}
}
