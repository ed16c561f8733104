using System;
using System.Windows;

namespace ZenreVex.Common {
    public class AlignmentDialogChangedEventArgs : EventArgs {
		public VerticalAlignment VerticalAlignment;
		public HorizontalAlignment HorizontalAlignment;
    }
}
