/*
 * Event data that carries a WPF vertical alignment and a horizontal alignment as public fields
 * anyone can write.
 */
using System;
using System.Windows;

namespace ZenreVex.Common {
    public partial class AlignmentDialogChangedEventArgs : EventArgs {
		public VerticalAlignment VerticalAlignment;
		public HorizontalAlignment HorizontalAlignment;
    }
}
