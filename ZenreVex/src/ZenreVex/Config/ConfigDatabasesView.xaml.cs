namespace ZenreVex.Config
{
    /// <summary>
    /// Взаимная логика для ConfigDatabasesView.xaml
    /// </summary>
    public partial class ConfigDatabasesView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the controls declared in the XAML; it must run before they are used.
        /// </summary>
        public ConfigDatabasesView()
        {
            InitializeComponent();
        }
    }
}
