using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;

namespace CalsaLia.Tests.Reports
{
    /// <summary>
    /// Shares the settings folder and the workflow's instances with the other "Settings" classes,
    /// so they never run at the same time.
    /// </summary>
    [Collection("Settings")]
    public class ReportFilterStateTests : IDisposable
    {
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-reports-" + Guid.NewGuid().ToString("N"));

        public ReportFilterStateTests()
        {
            SingleFileObject.Directory = directory;
            Workflow.RegisterInstance(new ReportFilterFileInfoRepository(new ReportFilterSaveLoad()));
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // The report: told of each change of its filters (the state it keeps in ConfigReports).
        private class Report : IReportFiltersStateChangedObserver
        {
            /// <summary>
            /// Every notification is appended, so Single and Last below tell how many came and
            /// which was the latest.
            /// </summary>
            public readonly List<ReportFiltersStateInfo> States = new List<ReportFiltersStateInfo>();

            public void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool requiresDataUpdate = true) => States.Add(state);
        }

        /// <summary>
        /// Answers the save dialog with Path and shows nothing.
        /// </summary>
        private class SaveDialog : IFileDialogs
        {
            public string Path;
            public string ChooseDirectory(string initialDirectory = null) => null;
            public string ChooseFileToSave(string initialPath, string extension) => Path;
            public List<string> ChooseFiles(bool multiselect, string filter = null) => null;
        }

        // A report's filters as the reports window makes them from the state kept in the settings: after a restart (the
        // settings read back) its custom filter is applied, shown as its conditions' cells, and the report told; the
        // filter saved as a file becomes the active file, first of the last filters; a cell removed clears its condition.
        [Fact]
        public void AReportsCustomFilterComesBackAfterARestartAndIsSavedAsAFile()
        {
            var capZoom = new ReportFilter();
            capZoom.ReportHandDataFilter.IsCap = true;
            capZoom.ReportHandDataFilter.IsZoom = true;
            var config = new ConfigReports();
            config.SetLastFiltersInfo(ReportTypes.Positions, false,
                new ReportFiltersStateInfo { CustomFilter = capZoom, LastFiltersFiles = new List<string>() });
            // Saved to this test's settings folder. The new ConfigReports loaded below reads it
            // back as the next start would.
            config.Save();

            var report = new Report();
            var state = new ReportFilterStateViewModel(report,
                new ConfigReports().Load().GetLastFiltersInfo(ReportTypes.Positions, false));

            Assert.Equal(capZoom, state.ActiveFilter);
            Assert.True(state.IsCustomFilterSelected);
            // One cell for each condition set: cap and zoom.
            Assert.Equal(2, state.FilterCells.Count);
            // Making the state tells the report once, with the filter read back.
            Assert.Equal(capZoom, report.States.Single().CustomFilter);

            var path = Path.Combine(directory, "cap zoom.repf");
            // Registered before the command runs, so saving writes to this path without a dialog.
            Workflow.RegisterInstance<IFileDialogs>(new SaveDialog { Path = path });
            state.FileDialog.SaveFilterAsCommand.Execute(null);

            Assert.Equal(path, state.ActiveFilterFilePath);
            Assert.Equal(new[] { path }, state.LastFiltersDialog.LastFilters.Select(x => x.Model.FileName));
            Assert.Equal(capZoom, Workflow.Get<ReportFilterFileInfoRepository>().Get(path).Filter);

            // The cell is found by its resource title, the text the user sees.
            state.RemoveFilterCellCommand.Execute(state.FilterCells.First(x => x.Title == ZenreVex.Properties.Poker.IsZoom));

            Assert.False(state.ActiveFilter.ReportHandDataFilter.IsZoom);
            Assert.True(state.ActiveFilter.ReportHandDataFilter.IsCap);
            Assert.Single(state.FilterCells);
            Assert.Equal(state.ActiveFilter, report.States.Last().CustomFilter);
            // Once edited, the custom filter is no longer the saved file, so no file is active.
            Assert.Null(report.States.Last().ActiveFilterFile);
        }

        // A filter's preflop actions are shown as the filter has them: "Preflop: R" for the player's last action, as
        // the report is opened with it; the "+" was read from the filter dialog, still empty when the cells were made.
        [Fact]
        public void AnActionRowsCellShowsThePlusOfTheFilterShown()
        {
            var raisedOnly = new ReportFilter();
            raisedOnly.ReportHandDataFilter.ActionFilter.PreflopActionRows = new List<ZenreVex.Poker.PreflopActionRows> { ZenreVex.Poker.PreflopActionRows.R };
            // Set, so the cell reads "R" and not "R+".
            raisedOnly.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetPreflop = true;

            var state = new ReportFilterStateViewModel(new Report(),
                new ReportFiltersStateInfo { CustomFilter = raisedOnly, LastFiltersFiles = new List<string>() });

            Assert.Equal($"{ZenreVex.Properties.Poker.Preflop}: R", state.FilterCells.Single().Title);
        }
    }
}
