/*
 * Gates an import behind a modal OK/Cancel dialog for editing game-type configuration, shown only
 * when RequiresProfilesDialog is set. It returns true when no dialog is needed or when the user
 * confirms, after saving any changes, and false on cancel or close.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Properties;
using ObteTia;

namespace ZenreVex.Import
{
    public class ImportProfilesDialogService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowDialogIfRequired()
        {
            if (!ConfigGameTypes.I.RequiresProfilesDialog)
            {
                return true;
            }
            DialogWindow w = new DialogWindow()
            {
                ShowOk = true,
                ShowCancel = true,
                Message = MainWindow.ImportProfilesDialogMsg,
                Owner = Application.Current.MainWindow
            };
            ConfigGameTypesViewModel c = new ConfigGameTypesViewModel(ConfigGameTypes.I, true, null);
            w.Content = new ImportProfilesConfigView()
            {
                DataContext = c
            }.PackedIntoScrollViewer(true);
            var screenArea = WorkingAreaProvider.GetMonitorAreaUnderMouse();
            // Caps the height at two-thirds of the monitor under the mouse, so a 1080-pixel-high
            // area gives 712.8.
            w.MaxHeight = screenArea.Height * 0.66;
            var res = w.ShowDialog();
            // ShowDialog yields a bool?, and a null or false result skips saving.
            if (res == true)
            {
                c.SaveIfChanged();
                ConfigGameTypes.I.UpdateRequiresPopupDialog(false);
                return true;
            }
            return false;
        }
    }
}
