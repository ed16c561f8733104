using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public partial class ConfigWindow
    {
        /// <summary>The settings window: its content is the settings view over the given view model (a new one when none is given),
        /// the view that PlayerDialogViewModel finds in it to select a tab.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigWindow(ConfigViewModel viewModel)
        {
            InitializeComponent();
            Content = new ConfigView { DataContext = viewModel ?? new ConfigViewModel() };
        }
    }
}
