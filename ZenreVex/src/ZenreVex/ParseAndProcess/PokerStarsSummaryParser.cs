/*
 * Reads a PokerStars tournament summary in a fixed header order. The header gives the id, an
 * optional satellite line, buy-in, player count and two skipped lines. An optional target line is
 * followed by the start date. Then player lines from "1:" onward build one record each. A "You
 * finished in N" line marks the already-parsed player at place N as hero. If no such line appears
 * in a non-satellite summary, the first record created becomes hero instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public class PokerStarsSummaryParser : ITournamentSummaryParser
	{
		public bool IsTournamentSummary(string fileName)
		{
			return fileName.ToLower().Contains("summary") || fileName.StartsWith("TS");
		}

		public bool CanParse(string text)
		{
			return text.Trim().StartsWith("PokerStars Tournament");
		}

		public TournamentSummaryParseData Parse(List<string> hhStokes)
		{
			var parsedData = new TournamentSummaryParseData {Room = Rooms.PokerStars};

			var strokesReader = new StrokesReader(hhStokes);
			strokesReader.SkipUntil(x => !string.IsNullOrWhiteSpace(x));


			// Skip advances by length without checking the text; the id must be present or this
			// throws.
			parsedData.TournamentId = strokesReader.Current.Skip("PokerStars Tournament #".Length).ReadLongFromCurrent(true) ??
			                          throw new InvalidOperationException("Can't read tournament id from " + strokesReader.Current);
			strokesReader.Next(); //game hands type

			// In a satellite, the line that mentions "Satellite" is stepped over, so Current
			// always lands on the buy-in line.
			if (strokesReader.CurrentStroke.Contains("Satellite"))
			{
				parsedData.IsSatellite = true;
				strokesReader.Next();
			}

			parsedData.Currency = strokesReader.Current.Skip("Buy-In: ".Length).ReadCurrencyFromStart() ?? Currencies.Dollar;
			parsedData.BuyIn = strokesReader.Current.ReadDouble();
			parsedData.Rake = strokesReader.Current.ReadDouble();

			parsedData.TotalPlayers = strokesReader.Next().ReadIntFromCurrent(true) ??
			                          throw new InvalidOperationException($"Can't read total player from \"{strokesReader.Current}\"");
			strokesReader.Skip(2); //Level, Starting chip count

			double targetFirst = 0;

			if (strokesReader.CurrentStroke.StartsWith("Target Tour"))
			{
				// This target-event buy-in is the prize later given to satellite winners; it stays
				// 0 when the line is absent.
				targetFirst = strokesReader.Current.SkipAfter("Buy-In").ReadDouble();
				strokesReader.Next();
			}

			parsedData.StartDate = strokesReader.Current.Skip("Tournament started ".Length).ReadDateTime("yyyy/MM/dd H:mm:ss") ??
			                       throw new InvalidOperationException($"Failed to read datetime from \"{strokesReader.Current.Stroke}\"");
			strokesReader.SkipUntil(x => x.TrimStart().StartsWith("1:"));

			PlayerTournamentSummaryParseData firstPlayerData = null;
			
			bool foundHero = false;

			var parsedPlayers = strokesReader.NextStrokesUntilEnd().Select(x => new StringReader(x.Stroke.Trim()));
			foreach (var stroke in parsedPlayers)
			{
				// Lines ending in 'g' are ignored.
				if (stroke.Stroke.EndsWith("g"))
					continue;

				if (string.IsNullOrWhiteSpace(stroke.Stroke))
					continue;

				if (stroke.Stroke.StartsWith("You finished in "))
				{
					var heroPlace = stroke.Skip("You finished in ".Length).ReadInt();
					// A satellite first place marks nobody as hero, but foundHero is still set so
					// the fallback is suppressed.
					if (heroPlace == 1 && parsedData.IsSatellite)
					{ }
					else
					{
						(parsedData.PlayerDatas.FirstOrDefault(x => x.Place == heroPlace) ??
						 throw new InvalidOperationException("Failed to find hero player at place #" + heroPlace)).IsHero = true;
					}

					foundHero = true;
					continue;
				}

				// The record is added before its place is read, so a line without a place number
				// stays in the list with Place 0 and no nickname.
				var player = new PlayerTournamentSummaryParseData();
				parsedData.PlayerDatas.Add(player);
				if (firstPlayerData == null)
					firstPlayerData = player;

				player.Place = stroke.ReadIntFromCurrent(true) ?? 0;

				if (player.Place == 0)
					continue;

				var nicknameEndsAt = stroke.Stroke.LastIndexOf("(", StringComparison.InvariantCulture);
				// A line ending in ")" has two bracketed groups after the name, so the name ends
				// at the earlier "(": for "1: ab (c) (d)" it ends before "(c)".
				if (stroke.Stroke.EndsWith(")"))
					nicknameEndsAt = stroke.Stroke.LastIndexOf("(", stroke.Stroke.LastIndexOf("(", StringComparison.InvariantCulture) - 1, StringComparison.InvariantCulture);

				// Skips the two characters after the place number, then reads up to the absolute
				// index found above.
				player.Nickname = stroke.Skip(2).ReadUntil(nicknameEndsAt).TrimEnd();
				

				if (string.IsNullOrWhiteSpace(player.Nickname))
					throw new InvalidOperationException("Parsed nickname is null");

				if (player.Nickname.EndsWith("]"))
				{
					int keyBracket = player.Nickname.LastIndexOf('[');
					
					// A trailing "[n]" is an entry count: "abc[2]" gives keyBracket 3, digits "2",
					// nickname "abc"; keyBracket > 0 requires some name before the bracket.
					if (keyBracket > 0 && int.TryParse(player.Nickname.Substring(keyBracket + 1, player.Nickname.Length - keyBracket - 2), out var entries))
					{
						player.EntriesCount = entries;
						player.Nickname = player.Nickname.Substring(0, keyBracket);
					}
				}

				if (!parsedData.IsSatellite)
				{
					if (stroke.Stroke.EndsWith(")"))
					{
						player.Prize = stroke.ReadDouble();
					}

					continue;
				}

				// In a satellite, a line ending in ")" counts as a winner: it gets the target
				// buy-in as prize and is forced to place 1.
				if (stroke.Stroke.EndsWith(")"))
				{
					player.Prize = targetFirst;
					player.IsSatelliteWinner = true;
					player.Place = 1;

					continue;
				}

				// Otherwise the prize is the number after the last ')'; only a positive value is
				// stored.
				stroke.SkipTo(stroke.Stroke.LastIndexOf(')'));
				double prize = stroke.ReadDouble();
				if (prize > 0)
				{
					player.Prize = prize;
				}
			}

			if (!foundHero && firstPlayerData != null && !parsedData.IsSatellite)
			{
				firstPlayerData.IsHero = true;
			}
			
			return parsedData;
		}

		public DateTime? ParseDateTime(string summaryText)
		{
			// Finds "Tournament started " anywhere in the text; returns null when no date parses.
			return new StringReader(summaryText)
				.SkipAfter("Tournament started ")
				.ReadDateTime("yyyy/MM/dd H:mm:ss");
		}
	}
}
