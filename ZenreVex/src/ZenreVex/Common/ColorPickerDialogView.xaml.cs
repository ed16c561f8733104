using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Логика взаимодействия для ColorPickerDialogView.xaml
    /// </summary>
    public partial class ColorPickerDialogView : UserControl
    {
        public ColorPickerDialogView()
        {
            // Builds the control tree from the XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
