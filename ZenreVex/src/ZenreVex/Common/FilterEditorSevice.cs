/*
 * Opens a FilterEditorWindow bound to a FilterEditorViewModel for a Filter. It can open the window
 * modelessly, or as a topmost modal dialog that returns the view model's DialogResult.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class FilterEditorSevice : IMultiEntityEditorService<Filter>, IEditorService<Filter>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowEditor(Filter entity)
        {
            var wnd = new FilterEditorWindow()
            {
                DataContext = new FilterEditorViewModel(entity)
            };

            WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd, true);
            // Activation waits for Loaded, so it runs once the window has been created and laid
            // out rather than before it is shown.
            wnd.Loaded += (s, e) => wnd.Activate();
            wnd.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Filter ShowEditorDialog(Filter filterToEdit)
        {
            var vm = new FilterEditorViewModel(filterToEdit)
            {
                IsInDialogMode = true
            };

            var wnd = new FilterEditorWindow()
            {
                DataContext = vm,
                Topmost = true
            };
                
            WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd, true);
                
            // Closing on DialogSuccess is what ends the ShowDialog call below, so DialogResult is
            // read only after the view model has signalled success or the window was closed.
            vm.DialogSuccess += wnd.Close;
            wnd.ShowDialog();

            return vm.DialogResult;
        }
    }
}
