/*
 * Holds everything parsed from one hand history: table and stake details, player records and
 * per-street actions. Streets are appended in order through AddNextStreet or AddStreet, and each
 * one carries the board so far. The query methods filter the shared PlayersParseData and
 * StreetsParseData lists by nickname or street. Nothing here creates those lists, so they must be
 * assigned before any method runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public partial class HandParseResult
	{
		public string ClientVersion;
		public StringBuilder Hh { get; set; }
		public Rooms Room { get; set; }
		public DateTime? DatePlayed { get; set; }
		public long GameNumber { get; set; }
		public double? BBAmount { get; set; }
		public double? SBAmount { get; set; }
		public double? Ante { get; set; }
		public double? BigBetAmount { get; set; }
		public double? SmallBetAmount { get; set; }
		public double? Straddle { get; set; }

		public bool HasStraddle
		{
			// A null Straddle makes the lifted comparison false, so it reports no straddle; values
			// of 0.01 or less count as none as well.
			get { return Straddle > 0.01; }
		}

		public Currencies? Currency { get; set; }
		public int? TableSize { get; set; }
		public string TableName { get; set; }
		public string HeroName { get; set; }
		public bool? IsTourney { get; set; }

		public bool IsCash
		{
			// An unknown tourney flag (null) counts as a cash game.
			get { return IsTourney == null || !IsTourney.Value; }
		}

		public bool? IsOmaha { get; set; }
		public bool? IsLimit { get; set; }
		public bool? IsZoom { get; set; }
		public bool? IsCap { get; set; }
		public bool? IsPotLimit { get; set; }
		public int? ButtonSeatNmb { get; set; }
		public bool? IsAnonimousTable { get; set; }
		public bool? ContainsRunItTwice { get; set; }
		public string RunItTwiceFirstBoard { get; set; }
		public string RunItTwiceSecondBoard { get; set; }

		public List<PlayerParsedData> PlayersParseData;
		public List<StreetParsedData> StreetsParseData;
		public HhConverters? Converter { get; set; }
		public Rooms HhFormatRoom { get; set; }

		private TournamentInfoParsed _tournamentInfo;

		public TournamentInfoParsed TournamentInfo
		{
			// Created on first read, and again after null is assigned, so the getter never returns
			// null.
			get { return _tournamentInfo ?? (_tournamentInfo = new TournamentInfoParsed()); }
			set { _tournamentInfo = value; }
		}

		public int? TableNumber { get; set; }
		public double? Rake { get; set; }
		public bool? PotWonIncludesReturnedBet { get; set; }

		public bool BBPosterFoundPacificProxy;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerParsedData GetPlayerData(string nickname)
		{
			// Returns null when no player has exactly this case-sensitive nickname.
			return PlayersParseData.FirstOrDefault(x => x.Nickname == nickname);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<ActionParsedData> GetPlayerActions(string nickname, Streets street)
		{
			// Deferred query: it runs on enumeration, so actions added later are included. It is
			// empty when the street is missing.
			return StreetsParseData.Where(x => x.Street == street).SelectMany(x => x.Actions)
				.Where(x => x.Nickname == nickname);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StreetParsedData GetStreetData(Streets street)
		{
			return StreetsParseData.FirstOrDefault(x => x.Street == street);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StreetParsedData AddNextStreet(string streetBoardCards, List<ActionParsedData> actions = null)
		{
			// The next street follows the last one added; with no streets yet, default(Streets) is
			// used.
			var street = StreetsParseData.LastOrDefault()?.Street.NextStreet();

			// A two-character argument is one card added to the previous board, so "AhKd7c" plus
			// "2s" gives "AhKd7c2s". That longer string then passes AddStreet unchanged. A single
			// card with no earlier street makes Last() throw.
			return AddStreet(street ?? default(Streets),
				streetBoardCards.Length == 2 ? StreetsParseData.Last().Board + streetBoardCards : streetBoardCards, actions);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StreetParsedData AddStreet(Streets street, string streetBoardCards, List<ActionParsedData> actions)
		{
			// Two characters extend the previous street's board; any other length is taken as the
			// full board.
			var newStreet = new StreetParsedData(street,
				streetBoardCards.Length == 2
					? StreetsParseData.Last().Board + streetBoardCards
					: streetBoardCards,
				actions);
			StreetsParseData.Add(newStreet);
			return newStreet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<ActionParsedData> Actions()
		{
			return StreetsParseData.SelectMany(x => x.Actions);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<ActionParsedData> Actions(Streets street)
		{
			// Returns null, not an empty sequence, when that street was never added.
			return StreetsParseData.FirstOrDefault(x => x.Street == street)?.Actions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CheckPlanetConverter()
		{
			// When the table name yields a source room, the hand is credited to that room and
			// marked as converted; otherwise Room and Converter keep their values.
			var room = PlanetConverterHelper.ReadRoomConvertedFrom(TableName);
			if (room != null)
			{
				Room = room.Value;

				Converter = HhConverters.PlanetConverter;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FillBlinds(LimitHoldemBlinds blinds)
		{
			SBAmount = blinds.SbAmount;
			BBAmount = blinds.BbAmount;
			BigBetAmount = blinds.BigBetAmount;
			SmallBetAmount = blinds.BbAmount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SubstitutePlayerNickname(string oldNickname, string newNickname)
		{
			// Throws when oldNickname is absent, before any action is renamed. Only the first
			// matching player is renamed, but every matching action on every street is.
			PlayersParseData.First(x => x.Nickname == oldNickname).Nickname = newNickname;

			Actions().Where(x => x.Nickname == oldNickname)
				.ForEach(x => x.Nickname = newNickname);
		}
	}
}
