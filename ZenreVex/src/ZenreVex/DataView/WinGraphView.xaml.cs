/*
 * Sends mouse movement over the graph to the view model as a horizontal fraction, and clears the
 * highlight when the mouse leaves.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.DataView {
  /// <summary>
  /// Interaction logic for WinGraphView.xaml
  /// </summary>
  public partial class WinGraphView : UserControl {

    WinGraphViewModel ViewModel => (WinGraphViewModel)DataContext;

    public WinGraphView() {
      InitializeComponent();
    }

    void MouseMoveCommand(object s, MouseEventArgs e) {
      // X is divided by the width less the WinGraphLines element's right margin. The call is
      // skipped when DataContext is null.
      ViewModel?.OnMouseMove(Mouse.GetPosition(this).X / (ActualWidth - WinGraphLines.Margin.Right));
    }

    void MouseLeaveCommand(object s, MouseEventArgs e) {
      ViewModel?.OnMouseLeave();
    }
  }
}
