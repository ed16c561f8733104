/*
 * Opens a test window for a filter near the mouse, 700 high, and starts finding hands at once; a
 * null filter throws ArgumentNullException.
 */
using System;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public class TestFilterSevice
    {
        public static void ShowTest(Filter filter)
        {
            if (filter == null)
                throw new ArgumentNullException("filter");
            var model = new TestFilterViewModel(filter);
            var testWindow = new TestFilterWindow() { DataContext = model }.SetToOpenNearMouseToFitMonitor();
            testWindow.Height = 700;
            testWindow.Show();
            model.FindMoreHandsCommand.Execute(null);
            // When the window closes, a garbage collection is run and logged.
            testWindow.Closed += (sender, args) => GCHelper.CollectAndLog();
        }
    }
}
