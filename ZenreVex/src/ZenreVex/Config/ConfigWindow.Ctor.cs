using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public partial class ConfigWindow
    {
        /// <summary>The settings window over the given view model (a new one when none is given): its menu in the drawer, and
        /// the settings view in its content, where PlayerDialogViewModel finds it to select a tab.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigWindow(ConfigViewModel viewModel)
        {
            InitializeComponent();
            // When no view model is given, a new ConfigViewModel is built, which loads every
            // settings page.
            DataContext = viewModel ?? new ConfigViewModel();
        }
    }
}
