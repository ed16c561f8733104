/*
 * Archives hand history files by saving their hands into an output directory through the shared
 * HandsSaveService and then deleting the source files. Tournament summary files skip hand parsing
 * and are moved into a date-based folder tree. Both methods take the same lock, so archiving calls
 * on one instance run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import
{
    public class ArchiveService
    {
        /// <summary>
        /// Shared by both methods, so a whole directory and a single file can never be archived at
        /// the same moment on one instance.
        /// </summary>
        private readonly object lockObj = new object();

        /// <summary>
        /// The Obsolete attribute is set with error true, so any call to this method fails to
        /// compile.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Obsolete("Не архивирует турнирные итоги начиная с 3.2.1", true)]
        public void Archive(string directoryToGetHands, string dirOut)
        {
            lock (lockObj)
            {
                LogSessions.AutoImport.EnterMethod($"Archive {directoryToGetHands} -> {dirOut}");

                if (Directory.Exists(directoryToGetHands))
                {
                    var hands = HandsFromFilesProvider.GetHandsExludingTempData(directoryToGetHands);
                    var handsSaveResult = Workflow.Get<HandsSaveService>().SaveHands(hands, dirOut, System.Threading.CancellationToken.None, null);

                    LogSessions.AutoImport.LogMessage($"{handsSaveResult.HandsSaved} hands saved");

                    // A file is kept only if parsing it yields at least one hand. The loop returns
                    // on the first element, so the rest of the file is not enumerated.
                    var filesToArchive = HandsFromFilesProvider.GetHhFilesExcludingTempData(directoryToGetHands)
                        .Where(x =>
                        {
                            foreach (var unused in HandsFromFilesProvider.GetHandsFromFile(x))
                            {
                                return true;
                            }

                            return false;
                        }).ToList();

                    LogSessions.AutoImport.LogMessage($"{filesToArchive.Count} files archived from {directoryToGetHands} to {dirOut}");

                    // Deletion failures are logged per file and do not stop the loop, so one
                    // locked file leaves the others still removed.
                    foreach (var file in filesToArchive)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception e)
                        {
                            LogSessions.AutoImport.LogException($"Can't remove file while archiving: {file}", e);
                        }
                    }
                }

                LogSessions.AutoImport.LeaveMethod($"Archive {directoryToGetHands} -> {dirOut}");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ArchiveFile(string filePath, string dirOut, FileStream fs, bool toLog = true)
        {
            lock (lockObj)
            {
                if (toLog)
                    LogSessions.AutoImport.EnterMethod($"ArchiveFile {filePath} -> {dirOut}");

                try
                {
                    if (File.Exists(filePath))
                    {
                        // Summaries go by file name alone and never reach the hand parser.
                        if (TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(filePath)))
                        {
                            try
                            {
                                var dateTime = TournamentSummaryParseHelper.ParseDateTime(File.ReadAllText(filePath));
                                string newFilePath;

                                if (dateTime.HasValue)
                                    newFilePath = $@"{dirOut}\Summaries\{dateTime.Value.Year}\{dateTime.Value.Month}\{dateTime.Value.Day}\{Path.GetFileName(filePath)}";
                                else
                                    newFilePath = $@"{dirOut}\Summaries\{Path.GetFileName(filePath)}";

                                // The caller's stream is closed first so that its open handle does
                                // not hold the file during the move.
                                fs?.Close();

                                // File.Move(string, string) throws when the destination exists, so
                                // an earlier copy is removed first and a re-archived summary
                                // replaces it.
                                FileHelper.RemoveIfExists(newFilePath);

                                File.Move(filePath, FileHelper.CreateDirectory(newFilePath));
                            }
                            catch (Exception e)
                            {
                                // On failure the summary stays in place and the method still
                                // returns without trying hand parsing.
                                LogSessions.AutoImport.LogException($"Failed to archive tournament summary file {filePath}", e);
                            }

                            return;
                        }

                        var handsToArchive = HandsFromFilesProvider.GetHandsFromFile(filePath);
                        var handsSaveResult = Workflow.Get<HandsSaveService>().SaveHands(handsToArchive, dirOut, System.Threading.CancellationToken.None, null);

                        if (toLog)
                            LogSessions.AutoImport.LogMessage($"{handsSaveResult.HandsSaved} hands saved");

                        // The source is deleted only when at least one hand was saved. A file with
                        // no saved hands stays in place, together with the caller's stream.
                        if (handsSaveResult.HandsSaved > 0)
                        {
                            try
                            {
                                if (fs != null)
                                    fs.Close();

                                File.Delete(filePath);
                            }
                            catch (Exception e)
                            {
                                LogSessions.AutoImport.LogException($"Can't remove file while archiving: {filePath}", e);
                            }
                        }
                    }
                }
                finally
                {
                    // Runs even after the early return for summaries or an exception, so every
                    // logged enter has a matching leave.
                    if (toLog)
                        LogSessions.AutoImport.LeaveMethod($"ArchiveFile {filePath} -> {dirOut}");
                }
            }
        }
    }
}
