/*
 * Lets the user drag the left panel wider or narrower, and stores the width in ConfigSessions once
 * the drag ends.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Interaction logic for SessionWindow.xaml
	/// </summary>
	public partial class SessionWindow
	{
		private void ColumnDefinitionSizeChange(object sender, DragDeltaEventArgs e)
		{
			// The limit never goes below MinWidth: with MaxWidth 300, MinWidth 200 and a drag of
			// -150, the result is 200.
			this.FirstColumn.MaxWidth = Math.Max(this.FirstColumn.MinWidth, this.FirstColumn.MaxWidth + e.HorizontalChange);
		}
		private void ColumnDefinitionSizeChanged(object sender, DragCompletedEventArgs e)
		{
			var config = ConfigSessions.I;
			config.LeftPanelWidth = this.FirstColumn.MaxWidth;
			config.Save();
		}
	}
}
