namespace ZenreVex.Config
{
    public partial class ConfigView
    {
        /// <summary>The settings view: loads its tabs (PlayerDialogViewModel selects AliasesTab in it).</summary>
        public ConfigView()
        {
            // Builds the tabs declared in XAML before anything selects one.
            InitializeComponent();
        }
    }
}
