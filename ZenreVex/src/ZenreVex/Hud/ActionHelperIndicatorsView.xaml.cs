using System.Collections.Generic;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Hud
{
	/// <summary>
	/// The action helper indicators of the rooms whose dynamic HUD runs through a side program (HudModule makes them).
	/// </summary>
	public partial class ActionHelperIndicatorsView : UserControl
	{
		public ActionHelperIndicatorsView()
		{
			InitializeComponent();
			// Binds to the indicator view-model list registered with Workflow at the time the view
			// is built.
			DataContext = Workflow.Get<List<ActionHelperIndicatorViewModel>>();
		}
	}
}
