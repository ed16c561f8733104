using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for AlignmentDialogView.xaml
    /// </summary>
    public partial class AlignmentDialogView : UserControl
    {
    }
}
