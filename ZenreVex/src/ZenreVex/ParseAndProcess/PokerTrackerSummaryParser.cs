/*
 * Reads a PokerTracker 4 tournament summary into a TournamentSummaryParseData by walking its lines
 * in a fixed order with a StrokesReader. Each field is read from a StringReader over the current
 * line. A missing tournament id, player count, nickname or place throws InvalidOperationException,
 * while an unreadable currency becomes Currencies.Undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class PokerTrackerSummaryParser : ITournamentSummaryParser
    {
        public bool CanParse(string text)
        {
            return text.Trim().StartsWith("PokerTracker 4 Tournament Summary");
        }

        public bool IsTournamentSummary(string fileName)
        {
            // Matches "summary" in any case, but "TS" only as an upper-case prefix of the name.
            return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
        }

        public TournamentSummaryParseData Parse(List<string> summaryStrokes)
        {
            TournamentSummaryParseData result = new TournamentSummaryParseData()
            {
                IsImportedFromPT4 = true
            };

            StrokesReader strokesReader = new StrokesReader(summaryStrokes);
            strokesReader.SkipUntil(s => !string.IsNullOrWhiteSpace(s));

            // Enum.Parse is case-sensitive and throws ArgumentException unless the site text is
            // exactly a Rooms member name.
            result.Room = (Rooms)Enum.Parse(typeof(Rooms), strokesReader.Next().SkipAfter("Site:").SkipSpaces().ReadToEnd().Trim());
            strokesReader.Skip(2);

            result.TournamentId = strokesReader.Current.Skip("Tournament #: ".Length).ReadLong() ?? throw new InvalidOperationException("Failed to read tournament id");
            result.StartDate = strokesReader.Next().Skip("Started: ".Length).ReadDateTime("yyyy/MM/dd H:mm:ss");
            // Currency and buy-in come from the same line: the currency is read from its start,
            // and then ReadDouble reads on from the same StringReader.
            result.Currency = strokesReader.Skip(2).Current.Skip("Buyin: ".Length).ReadCurrencyFromStart() ?? Currencies.Undefined;
            result.BuyIn = strokesReader.Current.ReadDouble();
            result.Rake = strokesReader.Next().Skip("Fee: ".Length).ReadDouble();
            result.TotalPlayers = strokesReader.SkipUntil(x => x.StartsWith("Players:")).Current.Skip("Players: ".Length).ReadInt() ?? throw new InvalidOperationException("Failed to read total players");

            // Only lines starting with "Place:" become player entries. Their fields are read out
            // of order: the nickname first, then ReturnOnStart rewinds so the place can be read
            // from the line start, and then the reader moves on to the prize after "Won: ".
            foreach (StringReader strokeReader in strokesReader.NextStrokesUntilEnd().Where(x => x.Stroke.StartsWith("Place:")))
            {
                result.PlayerDatas.Add(new PlayerTournamentSummaryParseData()
                {
                    Nickname = strokeReader.SkipAfter("Player: ").ReadUntil(", Won") ?? throw new InvalidOperationException("Parsed nickname is null"),
                    Place = strokeReader.ReturnOnStart().Skip("Place: ".Length).ReadInt() ?? throw new InvalidOperationException($"Failed to read place from {strokeReader}"),
                    Prize = strokeReader.SkipAfter("Won: ").ReadDouble()
                });
            }

            return result;
        }

        public DateTime? ParseDateTime(string summaryText)
        {
            StringReader reader = new StringReader(summaryText);

            return reader.SkipAfter("Started: ").ReadDateTime("yyyy/MM/dd H:mm:ss");
        }
    }
}
