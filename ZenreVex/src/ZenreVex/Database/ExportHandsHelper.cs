/*
 * Exports hands to a folder the user picks, with a progress window whose closing cancels the
 * export. The dialog path resolves ids to hands and asks for a directory. It runs the save on a
 * worker task through ExportAsync and Export, then closes the window and reports the counts.
 * Export creates the directory, passes the work to HandsSaveService, and logs any failure before
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database.Interfaces;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;


namespace ZenreVex.Database
{
    using Poker = ZenreVex.Properties.Poker;

    public class ExportHandsHelper
    {
        /// <summary>
        /// Shared by ExportWithDialog and ProgressWindow_Closed so that closing the window can
        /// cancel the running export. Each dialog export replaces it.
        /// </summary>
        private CancellationTokenSource _waitIndicatorCancellationSource;

        public async Task ExportWithDialog(
            IEnumerable<int> handsIds,
            ITournamentSummaryTextProvider iTournamentSummaryTextProvider,
            bool groupByFolders = true)
        {
            await ExportWithDialog(handsIds.ToHandsFromDatabase(), iTournamentSummaryTextProvider, groupByFolders);
        }

        public async Task ExportWithDialog(
            IEnumerable<Hand> hands,
            ITournamentSummaryTextProvider iTournamentSummaryTextProvider,
            bool groupByFolders = true)
        {
            string directory = Workflow.Get<IFileDialogs>().ChooseDirectory();

            // Null means the user dismissed the folder picker, so nothing is exported.
            if (directory == null)
                return;

            try
            {
                var progressWindow = WindowPositionHelper.SetOpenInCenterMouse(new ExportProgressWindow());

                // Subscribed before the export starts, so closing the window at any point cancels
                // the token.
                progressWindow.Closed += ProgressWindow_Closed;

                _waitIndicatorCancellationSource = new CancellationTokenSource();

                progressWindow.Show();

                HandsSaveResult savedHands = await ExportAsync(hands, directory, _waitIndicatorCancellationSource.Token,
                    iTournamentSummaryTextProvider, groupByFolders);

                _waitIndicatorCancellationSource?.Dispose();

                // Unsubscribing before Close keeps this programmatic close from calling Cancel on
                // the source that was just disposed.
                progressWindow.Closed -= ProgressWindow_Closed;
                progressWindow.Close();

                // For example, 12 hands and 3 summaries give "12 {HandsExported}! 3
                // {TournamentSummariesExported}!".
                Workflow.Get<IMessageDialogService>().ShowOkDialog(string.Format(
                    "{0} {1}!{2}!", savedHands.HandsSaved, Poker.HandsExported, 
                    (savedHands.TournamentSummariesSaved > 0 ? 
                    string.Format(" {0} {1}", savedHands.TournamentSummariesSaved, Poker.TournamentSummariesExported) : null)));
            }
            catch (AggregateException) { }
        }

        private void ProgressWindow_Closed(object sender, EventArgs e)
        {
            _waitIndicatorCancellationSource?.Cancel();
        }

        public async Task<HandsSaveResult> ExportAsync(
            IEnumerable<Hand> hands, 
            string dir, 
            CancellationToken cancellationToken,
            ITournamentSummaryTextProvider iTournamentSummaryTextProvider,
            bool groupByFolders = true)
        {
            // The token goes only to Export and not to StartNew, so the task always starts.
            // Stopping early is left to the save itself.
            return await Task<HandsSaveResult>.Factory.StartNew(
                () => Export(hands, dir, cancellationToken, iTournamentSummaryTextProvider, groupByFolders));
        }

        public HandsSaveResult Export(
            IEnumerable<Hand> hands, 
            string directory,
            CancellationToken cancellationToken,
            ITournamentSummaryTextProvider iTournamentSummaryTextProvider,
            bool groupByFolder = true)
        {
            try
            {
                DirectoryHelper.CreateIfNotExists(directory);

                return Workflow.Get<HandsSaveService>().SaveHands(
                    hands, directory, cancellationToken, iTournamentSummaryTextProvider, groupByFolder);
            }

            catch (Exception e)
            {
                // Logged at warning level, then rethrown with its original stack so callers still
                // see the failure.
                LogSessions.Main.LogExceptionUnique("in ExportHandsHelper.Export", e, null, Level.Warning);
                throw;
            }
        }
    }
}
