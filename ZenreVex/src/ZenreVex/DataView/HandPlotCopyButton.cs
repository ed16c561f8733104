using System.Windows.Controls;
using Common;
using Common.Helpers;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	/// <summary>The button under a hand plot that copies the hand's history to the clipboard.</summary>
	public class HandPlotCopyButton : Button
	{
		readonly HandPlotInfo hand;

		public HandPlotCopyButton(HandPlotInfo hand)
		{
			this.hand = hand;
			Content = new TextBlock { Text = "COPY" }.WithFontOptions(HandPlotView.ButtonsFont);
			// Copies the history of the hand given at construction.
			Click += (s, e) => ClipboardHelper.Copy(this.hand.HandHistory);
		}
	}
}
