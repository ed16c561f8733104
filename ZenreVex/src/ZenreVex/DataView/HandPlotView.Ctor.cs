namespace ZenreVex.DataView
{
public partial class HandPlotView
{
	/// <summary>The plot of a hand: its header, its streets, its showdown and its buttons, as the options show them.</summary>
	public HandPlotView(HandPlotInfo handPlotInfo, HandPlotOptions options)
	{
		this.handPlotInfo = handPlotInfo;
		this.options = options;
		// The expanded state starts from the options, and UpdateUi builds the plot at once.
		IsExpandedView = options.IsExpandedView;
		UpdateUi();
	}
}
}
