/*
 * Holds the starting state of a live hand (table settings, blind sizes and the seat list) and
 * converts it to and from the Hand model. FromHand builds it from a Hand, and ToDynamicHand
 * produces a Hand marked dynamic with empty street data. The preflop and postflop enumerators look
 * seats up by Position, so Position must already be set on the SB and BB seats, as FillPositions
 * does; otherwise First throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using JetBrains.Annotations;

namespace ZenreVex.Live.Entities
{
	public class InitialHandStateLive
	{
		public List<InitialSeatStateLive> Seats;
		
		public Rooms Room { get; set; }
		public int TableSize { get; set; }
		public double Ante { get; set; }
		public double BBAmount { get; set; }
		public double SBAmount { get; set; }
		public double Straddle { get; set; }
		/// <summary>
		/// The 0.001 threshold treats tiny floating-point amounts as no straddle.
		/// </summary>
		public bool HasStraddle => Straddle > 0.001;
		public int DealerSeatNmb { get; set; } //Zero-based
		public DateTime StartDate { get; set; }
		public long GameNumber { get; set; }
		public string TableName { get; set; }
		public Currencies Currency { get; set; }

		public bool IsTourney { get; set; }
		public bool IsOmaha { get; set; }
		public bool IsLimit { get; set; }
		public bool IsZoom { get; set; }
		public bool IsCap { get; set; }
		public bool IsPotLimit { get; set; }

		public bool HasHero { get; set; }
		public string Heroname { get; set; }

		public int ActivePlayersCount => Seats.Count;
		
		/// <summary>
		/// Returns null for an empty seat, while GetSeatNmb below throws through First when the
		/// nickname is absent.
		/// </summary>
		public string GetNickname(int seatNmb) => Seats.FirstOrDefault(x => x.SeatNmb == seatNmb)?.Nickname;
		public int GetSeatNmb(string nickname) => Seats.First(x => x.Nickname == nickname).SeatNmb;

		public InitialSeatStateLive GetSeat(string nickname) => Seats.First(x => x.Nickname == nickname);
		/// <summary>
		/// Unlike FindSeat and FindSeatState, which return null, this throws when no seat has the
		/// number.
		/// </summary>
		public InitialSeatStateLive GetSeat(int seatNmb)
		{
			var seat = Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);
			if (seat == null)
				throw new InvalidOperationException($"Can't find seat with #{seatNmb}");

			return seat;
		}

		public InitialSeatStateLive FindSeat(int seatNmb) => Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);

		public InitialSeatStateLive GetSbPlayer() => Seats.FirstOrDefault(x => x.PostedSmallBlind) ?? throw new InvalidOperationException("SB player not found");
		public InitialSeatStateLive GetBbPlayer() => Seats.FirstOrDefault(x => x.PostedBigBlind) ?? throw new InvalidOperationException("BB player not found");
		public InitialSeatStateLive GetStraddlePlayer() => Seats.FirstOrDefault(x => x.PostedStraddle) ?? throw new InvalidOperationException("Straddle poster is not found");

		public InitialSeatStateLive FindSeatState(int seatNmb) => Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);

		public IEnumerable<InitialSeatStateLive> EnumerateSeatsPreflop()
		{
			// With positions from FillPositions, a larger Position value means the seat lies more
			// list slots before the BB, so descending order starts with the seat furthest from it.
			foreach(var seat in Seats.Where(x => x.Position != Positions.SB && x.Position != Positions.BB).OrderByDescending(x => x.Position))
				yield return seat;

			// First throws if no seat holds the SB or BB position.
			yield return Seats.First(x => x.Position == Positions.SB);
			yield return Seats.First(x => x.Position == Positions.BB);
		}
		public IEnumerable<InitialSeatStateLive> EnumerateSeatsPostflop()
		{
			yield return Seats.First(x => x.Position == Positions.SB);
			yield return Seats.First(x => x.Position == Positions.BB);
			
			foreach(var seat in Seats.Where(x => x.Position != Positions.SB && x.Position != Positions.BB).OrderByDescending(x => x.Position))
				yield return seat;
		}

		public IEnumerable<InitialSeatStateLive> EnumerateSeats(Streets street) =>
			street == Streets.Preflop ? EnumerateSeatsPreflop() : EnumerateSeatsPostflop();
		/// <summary>
		/// Walks seat numbers forward with wrap-around, ending at the starting seat itself and
		/// skipping empty numbers. With TableSize 6 and start 4 it checks 5, 0, 1, 2, 3, 4.
		/// </summary>
		public IEnumerable<InitialSeatStateLive> EnumerateSeatsAfter(int initialSeatNmb)
		{
			for (var i = 1; i <= TableSize; ++i)
			{
				var seatIndex = initialSeatNmb + i;
				if (seatIndex >=  TableSize)
					seatIndex = seatIndex - TableSize;

				var seat = Seats.FirstOrDefault(x => x.SeatNmb == seatIndex);
				if(seat == null)
					continue;
				
				yield return seat;
			}
		}

		public InitialHandStateLive FillPositions()
		{
			var bbPlayer = Seats.FirstOrDefault(x => x.PostedBigBlind);
			if (bbPlayer == null)
				throw new InvalidOperationException("Player posted big blind not found");
			
			bbPlayer.Position = Positions.BB;
			// Distances are counted in list slots, not SeatNmb, so the result depends on the order
			// of Seats.
			var bbIndex = Seats.IndexOf(bbPlayer);
			for(var seatIndex = 0; seatIndex < Seats.Count; seatIndex++)
			{
				if (seatIndex == bbIndex)
					continue;
				
				var seat = Seats[seatIndex];
				// With 6 seats and BB at index 2, index 0 gets 2, giving 1 << 2 = 4. Index 5 gets
				// 2 - 5 + 6 = 3, giving 8.
				var distanceFromBb = bbIndex - seatIndex;
				if (distanceFromBb < 0)
					distanceFromBb = Seats.Count + distanceFromBb;

				seat.Position = (Positions) (1 << distanceFromBb);
			}

			return this;
		}

		public Hand ToDynamicHand([NotNull] DynamicMessagesSequence msg)
		{
			var hand = ToDynamicHand();
			// The message and window handle are set after the base conversion, which leaves them
			// unset.
			hand.DynamicMessage = msg;
			hand.TableHwnd = msg.TableHwnd;
			return hand;
		}
		public Hand ToDynamicHand()
		{
			var hand = new Hand
			{
				Room = Room,
				IsDynamic = true,
				TableSize = TableSize,
				GameNumber = GameNumber,
				SBAmount = SBAmount,
				BBAmount = BBAmount,
				Ante = Ante,
				Straddle = Straddle,
				DatePlayed = StartDate,
				TableName = TableName,
				Currency = Currency,
				IsTourney = IsTourney,
				IsOmaha = IsOmaha,
				IsLimit = IsLimit,
				IsZoom = IsZoom,
				IsCap = IsCap,
				IsPotLimit = IsPotLimit,
				HasHero = HasHero,
				Heroname = Heroname,

				Players = Seats.ToList(x => x.ToPlayerInHand()),

				StreetDatas = new List<StreetData>()
			};

			// Throws if HasHero is set but no converted player is flagged as hero.
			if (hand.HasHero)
				hand.HeroPlayer = hand.Players.First(x => x.IsHero);

			// A null game type option becomes Unrecognized.
			hand.GameTypeOption = GameTypeHelper.GetGameTypeOption(hand) ?? GameTypeOption.Unrecognized;
			return hand;
		}

		public static InitialHandStateLive FromHand(Hand hand)
		{
			// Player seat numbers are one-based here, so the dealer's number is reduced by one.
			// First throws if no player is flagged dealer.
			return new InitialHandStateLive
			{
				Room = hand.Room,
				TableSize = hand.TableSize,
				Ante = hand.Ante,
				BBAmount = hand.BBAmount,
				SBAmount = hand.SBAmount,
				StartDate = hand.DatePlayed,
				GameNumber = hand.GameNumber,
				TableName = hand.TableName,
				Currency = hand.Currency,
				IsTourney = hand.IsTourney,
				IsOmaha = hand.IsOmaha,
				IsLimit = hand.IsLimit,
				IsZoom = hand.IsZoom,
				IsCap = hand.IsCap,
				IsPotLimit = hand.IsPotLimit,
				HasHero = hand.HasHero,
				Heroname = hand.Heroname,
				Straddle = hand.Straddle,

				Seats = hand.Players.ToList(x => InitialSeatStateLive.FromPlayerInHand(x, hand.SBAmount, hand.BBAmount)),
				DealerSeatNmb = hand.Players.First(x => x.IsDealer).SeatNmb - 1
			};
		}
	}
}
