/*
 * Lets the user resize the action details panel by dragging a thumb, never narrower than the
 * MaxWidth set in XAML, and saves the chosen width to the filter editor config when the drag ends
 * so the next view starts at that width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZenreVex.Common;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for FilterView.xaml
	/// </summary>
	public partial class FilterView : UserControl
	{
		public double SidePanelsDefaultWidth;

		public FilterView()
		{
			InitializeComponent();
			// The XAML MaxWidth is read before it is overwritten, so it becomes the fixed lower
			// bound for every later resize.
			SidePanelsDefaultWidth = ActionDetailsView.MaxWidth;
			ActionDetailsView.MaxWidth = Math.Max(SidePanelsDefaultWidth, ConfigFilterEditorWindow.I.ActionDetailsPanelWidth);
		}

		private void _thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			// Dragging right (positive change) shrinks the panel: with default 300, MaxWidth 400
			// and change +150, max(300, 250) gives 300.
			ActionDetailsView.MaxWidth = Math.Max(SidePanelsDefaultWidth,
				ActionDetailsView.MaxWidth - e.HorizontalChange);
			if (!double.IsNaN(ActionDetailsView.Width))
				ActionDetailsView.Width = Math.Max(SidePanelsDefaultWidth,
					Math.Min(ActionDetailsView.MaxWidth, ActionDetailsView.Width - e.HorizontalChange));
		}

		private void _thumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			ConfigFilterEditorWindow.I.ActionDetailsPanelWidth = ActionDetailsView.MaxWidth;
			ConfigFilterEditorWindow.I.Save();
		}
	}
}
