#region

using System.Windows.Controls;

#endregion

namespace ZenreVex.PopupHudEditor
{
  /// <summary>
  ///   Interaction logic for DisplayOptionsView.xaml
  /// </summary>
  public partial class DisplayOptionsView : UserControl
  {
    public DisplayOptionsView()
    {
      // Loads the XAML markup; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
