using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    ///     Interaction logic for FiltersTreeView.xaml
    /// </summary>
    public partial class FiltersTreeView : UserControl
    {
        public FiltersTreeView()
        {
            InitializeComponent();
        }
    }
}
