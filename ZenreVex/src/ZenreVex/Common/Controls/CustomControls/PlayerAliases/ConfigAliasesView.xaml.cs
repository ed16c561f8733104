namespace ZenreVex.Common.Controls.CustomControls.PlayerAliases
{
    /// <summary>
    /// Interaction logic for ConfigAliasesView.xaml
    /// </summary>
    public partial class ConfigAliasesView
    {
        public ConfigAliasesView()
        {
            // Loads the controls declared in ConfigAliasesView.xaml.
            InitializeComponent();
        }
    }
}
