/*
 * Parses a Winamax tournament summary into TournamentSummaryParseData holding a single player
 * entry, the hero. The id comes from the title line and the header fields from the next lines in a
 * fixed order. Start time, place and prize come from any later line that starts with a known
 * phrase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Markup;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class WinamaxSummaryParser : ITournamentSummaryParser
    {
        public bool CanParse(string text)
        {
            return text.Trim().StartsWith("Winamax Poker - Tournament summary");
        }

        public bool IsTournamentSummary(string fileName)
        {
            return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
        }

        public TournamentSummaryParseData Parse(List<string> summaryStrokes)
        {
            var result = new TournamentSummaryParseData()
            {
                Room = Rooms.Winamax
            };

            result.TournamentId = new StringReader(summaryStrokes[0]).Skip("Winamax Poker - Tournament summary".Length).SkipAfter(":").SkipSpaces().ReadInt() ?? throw new InvalidOperationException("Failed to read tournament id");

            // summaryParseData is the same object as result, so fields set through either one are
            // returned.
            TournamentSummaryParseData summaryParseData = result;
            StrokesReader strokesReader = new StrokesReader(summaryStrokes);
            strokesReader.SkipUntil(x => !string.IsNullOrWhiteSpace(x));
            PlayerTournamentSummaryParseData hero =
                new PlayerTournamentSummaryParseData()
                {
                    Nickname =
                        strokesReader.Next().Skip("Player: ".Length).ReadToEnd().Trim() ??
                        throw new InvalidOperationException("Failed to read nickname"),
                    IsHero = true
                };

            // Buy-in, currency and rake are read in that order from one line, all three reading
            // the same StringReader in turn.
            summaryParseData.BuyIn = strokesReader.Next().SkipAfter(":").ReadDouble();
            summaryParseData.Currency = strokesReader.Current.ReadCurrencyFromStart() ?? Currencies.Undefined;
            summaryParseData.Rake = strokesReader.Current.ReadDouble();
            summaryParseData.TotalPlayers = strokesReader.Next().SkipAfter(":").ReadInt() ??
                                          throw new InvalidOperationException($"Can't read registered players count from \"{strokesReader.Current}\"");

            // Later lines may come in any order and unmatched ones are ignored. If a phrase is
            // absent, its field keeps its default value.
            foreach (StringReader statement in strokesReader.NextStrokesUntilEnd())
            {
                if (statement.Stroke.StartsWith("Tournament started "))
                    summaryParseData.StartDate = statement.Skip("Tournament started ".Length).ReadDateTime("yyyy/MM/dd H:mm:ss");
                else if (statement.Stroke.StartsWith("You finished in"))
                        hero.Place = statement.Skip("You finished in ".Length).ReadInt() ?? throw new InvalidOperationException($"Failed to read players place form \"{statement}\" ");
                else if (statement.Stroke.StartsWith("You won "))
                        hero.Prize = statement.Skip("You won ".Length).ReadDouble();
            }

            // Only the hero is added; other finishers are not read.
            summaryParseData.PlayerDatas.Add(hero);

            return result;
        }

        public DateTime? ParseDateTime(string summaryText)
        {
            StringReader reader = new StringReader(summaryText);

            // Finds the start time anywhere in the raw text, using the same yyyy/MM/dd H:mm:ss
            // format as Parse.
            return reader.SkipAfter("Tournament started ").ReadDateTime("yyyy/MM/dd H:mm:ss");
        }
    }
}
