using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public partial class HandPlotTextButton
	{
		/// <summary>The button under a hand plot that shows the hand's history as text (and copies it).</summary>
		public HandPlotTextButton(HandPlotInfo hand)
		{
			this.hand = hand;
			Content = new TextBlock { Text = "TEXT" }.WithFontOptions(HandPlotView.ButtonsFont);
			Click += (s, e) => ShowInTextViewExecute();
		}
	}

	public partial class HandPlotShowdownView
	{
		/// <summary>The showdown (or the result) of the plotted hand; a click on a player highlights him in the plot.</summary>
		public HandPlotShowdownView(HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver viewStateObserver)
		{
			this.hand = hand;
			this.options = options;
			this.viewStateObserver = viewStateObserver;
		}
	}
}
