/*
 * Writes hand histories to text files in an output folder, one file per table name, placed either
 * flat or in year\month\day subfolders taken from each hand's date. It also writes one summary
 * file per tournament when the provider returns text for it. SaveHands holds a lock for the whole
 * run, so concurrent callers write one after another. Within a call, hands are deduplicated by
 * game number. A hand is added to a file that already existed only if that file's text does not
 * already contain the game number. An IOException is logged for the failing hand and the loop goes
 * on to the next one.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Database.Interfaces;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ZenreVex.Common
{
  public class HandsSaveService
  {
    private readonly object locker = new object();

    public HandsSaveResult SaveHands(
      IEnumerable<Hand> hands,
      string dirOut,
      CancellationToken cancellationToken,
      ITournamentSummaryTextProvider summaryTextProvider,
      bool groupByFolders = true)
    {
      HashSet<long> handsSaved = new HashSet<long>();
      HandsSaveResult result = new HandsSaveResult();
      var tournamentIdsSaved = new HashSet<long>();
      var filesAdded = new HashSet<string>();

      lock (locker)
      {
        DirectoryHelper.CreateIfNotExists(dirOut);

        // Null hands are skipped, and so is any later hand whose GameNumber was already handled;
        // handsSaved is checked lazily as the loop advances.
        foreach (var hand in hands.Where(x => x != null && !handsSaved.Contains(x.GameNumber)))
        {
          if (cancellationToken.IsCancellationRequested)
            break;

          if (ApplicationHelper.IsShuttingDown)
            break;

          try
          {
            var fileName = FileHelper.ReplaceRestrictedCharsInFileName(hand.TableName + (hand.Room == Rooms.IPoker ? ".xml" : ".txt"));
            var filePath = groupByFolders ? dirOut + GetRelativePathForHand(hand) + fileName : dirOut + @"\" + fileName;
            // A true result is taken to mean the file was just created; files created during this
            // call skip the contains check, since they hold only this run's hands.
            if (FileHelper.CreateIfNotExists(filePath))
            {
              filesAdded.Add(filePath);
              File.AppendAllText(filePath, Environment.NewLine + Environment.NewLine + hand.HH);
            }
            else if (filesAdded.Contains(filePath) || !File.ReadAllText(filePath).Contains(hand.GameNumber.ToString()))
            {
              File.AppendAllText(filePath, Environment.NewLine + Environment.NewLine + hand.HH);
            }
            handsSaved.Add(hand.GameNumber);
            // Counted even when the hand was already in the file and nothing was appended.
            result.HandsSaved++;

            if (hand.IsTourney && summaryTextProvider != null)
            {
              if (!tournamentIdsSaved.Contains(hand.TournamentInfo.TournamentId))
              {
                string tournamentSummary = summaryTextProvider.FindSummaryText(hand.TournamentInfo.TournamentId, hand.Room);

                if (tournamentSummary != null)
                {
                  fileName = FileHelper.ReplaceRestrictedCharsInFileName("TS" + hand.TournamentInfo.TournamentId + (hand.Room == Rooms.IPoker ? ".xml" : ".txt"));
                  filePath = groupByFolders ? dirOut + GetRelativePathForHand(hand) + fileName : dirOut + @"\" + fileName;

                  // An existing summary file is left as it is, yet it still counts toward
                  // TournamentSummariesSaved.
                  if (!File.Exists(filePath))
                  {
                    File.AppendAllText(filePath, tournamentSummary);
                  }

                  result.TournamentSummariesSaved++;
                }

                // Recorded even when no summary text was found, so the provider is asked once per
                // tournament per call.
                tournamentIdsSaved.Add(hand.TournamentInfo.TournamentId);
              }
            }
          }
          catch (IOException ex)
          {
            LogSessions.Main.LogExceptionUnique("in HandsSaveService.SaveHands", ex, null, Level.Warning);
          }
        }
        return result;
      }
    }

    private string GetRelativePathForHand(Hand hand)
    {
      // Month and day are not zero-padded, so March gives the folder "3", not "03".
      return string.Format(@"\{0}\{1}\{2}\", hand.DatePlayed.Year, hand.DatePlayed.Month, hand.DatePlayed.Day);
    }
  }
}
