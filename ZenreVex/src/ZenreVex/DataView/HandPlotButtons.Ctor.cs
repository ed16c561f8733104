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
			// A click both shows the history and copies it.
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

	public partial class HandPlotLinkButton
	{
		/// <summary>The button under a hand plot that posts the hand's history and opens the link it gets back.</summary>
		public HandPlotLinkButton(HandPlotInfo hand)
		{
			this.hand = hand;
			// Setting false builds the idle icon and label, so the button has content before the
			// first post.
			IsPosting = false;
			Click += (s, e) => GetLinkExecute();
		}
	}
}
