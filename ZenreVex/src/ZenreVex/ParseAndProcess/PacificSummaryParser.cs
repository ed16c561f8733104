/*
 * Reads a Pacific tournament summary (one that opens with the Cassava header) into
 * TournamentSummaryParseData, moving through the lines with StrokesReader and StringReader
 * cursors. The tournament id comes first. Each remaining line is then read either as the buy-in
 * line or as a finishing line, in whatever order they appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public class PacificSummaryParser : ITournamentSummaryParser
	{
		public bool IsTournamentSummary(string fileName)
		{
			// "summary" is matched case-insensitively, but the "TS" prefix is matched
			// case-sensitively.
			return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
		}

		public bool CanParse(string text)
		{
			return text.Trim().StartsWith("***** Cassava Tournament Summary *****", StringComparison.InvariantCulture);
		}

		public TournamentSummaryParseData Parse(List<string> summaryStrokes)
		{
			var parsedData = new TournamentSummaryParseData {Room = Rooms.Pacific};

			var strokesReader = new StrokesReader(summaryStrokes);
			strokesReader.SkipUntil(x => !string.IsNullOrWhiteSpace(x));
			
			// Skip moves forward by the label's length without comparing text, so the line must
			// start with exactly "Tournament ID:".
			parsedData.TournamentId = strokesReader.Next().Skip("Tournament ID:".Length).ReadLong() ?? 
			                          throw new InvalidOperationException($"Failed to read tournament id from \"{strokesReader.Current}\"");
			
			foreach (var stroke in strokesReader.NextStrokesUntilEnd())
			{
				if (stroke.Stroke.StartsWith("Buy-In:"))
				{
					stroke.Skip("Buy-In:".Length);
					// A free entry sets BuyIn to 0 and leaves Currency and Rake at their defaults.
					if (stroke.ContainsNext("Free"))
					{
						parsedData.BuyIn = 0;
					}
					else
					{
						// Currency, buy-in and rake are read in turn from one cursor, so their
						// order on the line matters.
						parsedData.Currency = stroke.SkipSpaces().ReadCurrencyFromStart() ?? Currencies.Dollar;
						parsedData.BuyIn = stroke.SkipSpaces().ReadDouble();
						parsedData.Rake = stroke.SkipSpaces().ReadDouble();
					}
				}
				else if (stroke.Stroke.Contains("finished"))
				{
					// LastIndexOf keeps a nickname that itself contains " finished" whole.
					int playerFinishedInIndex = stroke.Stroke.LastIndexOf(" finished", StringComparison.InvariantCulture);

					// Every finishing line is flagged as hero.
					PlayerTournamentSummaryParseData playerData = new PlayerTournamentSummaryParseData
					{
						Nickname = stroke.Stroke.Substring(0, playerFinishedInIndex) ?? throw new InvalidOperationException("Parsed nickname is null"),
						Place = stroke.SkipTo(playerFinishedInIndex + " finished".Length).ReadInt() ?? 
						        throw new InvalidOperationException($"Failed to read player's place from \"{stroke}\""),
						IsHero = true,
					};

					// Reading continues past the place, so the next integer is the total player
					// count and the number after it is the prize.
					parsedData.TotalPlayers = stroke.ReadInt() ?? 
					                          throw new InvalidOperationException($"Failed to read total players count from \"{stroke}\"");
					
					playerData.Prize = stroke.ReadDouble();

					parsedData.PlayerDatas.Add(playerData);
				}
			}


			return parsedData;
		}

		public DateTime? ParseDateTime(string summaryText)
		{
			return null;
		}
	}
}
