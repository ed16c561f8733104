/*
 * Opens the hand history in the text view through the service taken from Workflow, then copies the
 * same text to the clipboard.
 */
using System.Windows.Controls;
using Common;
using Common.Helpers;
using ZenreVex.Replayer;

namespace ZenreVex.DataView
{
	public partial class HandPlotTextButton: Button
	{
		readonly HandPlotInfo hand;

		void ShowInTextViewExecute()
		{
			Workflow.GetOrThrow<IShowHandHistoryService>()
				.ShowHandHistory(this.hand.HandHistory);
			ClipboardHelper.Copy(hand.HandHistory);
		}
	}
}
