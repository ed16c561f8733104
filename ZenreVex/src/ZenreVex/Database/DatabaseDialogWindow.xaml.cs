using ObteTia;

namespace ZenreVex.Database
{
    /// <summary>
    /// Interaction logic for DatabaseDialogWindow.xaml
    /// </summary>
    public partial class DatabaseDialogWindow : MaterialWindow
    {
        /// <summary>
        /// Layout and bindings come from DatabaseDialogWindow.xaml.
        /// </summary>
        public DatabaseDialogWindow()
        {
            InitializeComponent();
        }
    }
}
