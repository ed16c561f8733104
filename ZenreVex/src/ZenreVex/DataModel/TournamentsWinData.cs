/*
 * Keeps running money totals and counts for tournaments. Values are stored in protobuf field
 * numbers 1 to 5, 7 and 8; Roi, RoiInPercents, NetWon and Currency are derived on each read.
 * Tournament results come in through OnFinishedTournament, AddBounty, OnDidRebuy or Add(summary,
 * ...), and RollbackTournament reverses one result. Add(TournamentsWinData) merges another total
 * and Clone copies one. Money fields change only when the buy-in is positive, but the completed
 * and buy-in counts always move.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	[ProtoContract]
	public class TournamentsWinData
	{
		[ProtoMember(1, IsRequired = false)]
		public double Prizes { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		[ProtoMember(2, IsRequired = false)]
		public double Bounties { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		[ProtoMember(3, IsRequired = false)]
		public double BuyIns { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		[ProtoMember(4, IsRequired = false)]
		public int CompletedTournamentsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		[ProtoMember(5, IsRequired = false)]
		public int HandsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		[ProtoMember(7, IsRequired = false)]
		public int BuyinsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		/// <summary>
		/// Sum of per-tournament prize-to-buy-in ratios; a prize of 30 on a buy-in of 10 adds 3.
		/// </summary>
		[ProtoMember(8, IsRequired = false)]
		public double ReturnedBuyinsCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		public double Roi
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// With ratios 3 and 0 over two buy-ins this is (3 - 2) / 2 = 0.5; with no buy-ins
				// at all it is 0.0 / 0 in double, which is NaN.
				return (ReturnedBuyinsCount - BuyinsCount) / BuyinsCount;
			}
		}

		public Currencies Currency
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Read from configuration on every call and not serialized, so it follows the
				// current main currency.
				return ConfigCurrencies.I.MainCurrency;
			}
		}

		public double RoiInPercents
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Covers the NaN case from Roi when nothing has been recorded.
				if (double.IsNaN(Roi))
				{
					return 0.0;
				}
				return Roi * 100.0;
			}
		}

		public double NetWon
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Prizes - BuyIns;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnFinishedTournament(double prize, double buyIn)
		{
			// A zero buy-in would make prize / buyIn divide by zero, so such a tournament adds no
			// money but is still counted.
			if (buyIn > 0.0)
			{
				Prizes += prize;
				BuyIns += buyIn;
				ReturnedBuyinsCount += prize / buyIn;
			}
			CompletedTournamentsCount = CompletedTournamentsCount + 1;
			BuyinsCount = BuyinsCount + 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RollbackTournament(double prize, double buyInSum, double bounties)
		{
			// Reverses a result only when called with the same amounts, including any bounties
			// that were added through AddBounty or Add(summary, ...).
			if (buyInSum > 0.0)
			{
				Prizes -= prize;
				BuyIns -= buyInSum;
				ReturnedBuyinsCount -= prize / buyInSum;
				Bounties -= bounties;
			}
			CompletedTournamentsCount = CompletedTournamentsCount - 1;
			BuyinsCount = BuyinsCount - 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddBounty(double bounty, double buyIn)
		{
			if (buyIn > 0.0)
			{
				// A bounty is added to Prizes as well as Bounties, so Bounties is part of Prizes,
				// not an amount on top of it; the counts stay unchanged.
				Prizes += bounty;
				ReturnedBuyinsCount += bounty / buyIn;
				Bounties += bounty;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnDidRebuy(double rebuyAmount, int rebuysCount)
		{
			// A rebuy raises BuyIns and BuyinsCount but not ReturnedBuyinsCount, so one tournament
			// with 2 rebuys adds 3 to BuyinsCount and lowers Roi.
			if (rebuyAmount > 0.0 && rebuysCount > 0)
			{
				BuyIns += rebuyAmount;
				BuyinsCount += rebuysCount;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(TournamentsWinData data)
		{
			// Sums the values with no currency conversion, so both totals must be in the same
			// currency.
			Prizes += data.Prizes;
			BuyIns += data.BuyIns;
			ReturnedBuyinsCount += data.ReturnedBuyinsCount;
			Bounties += data.Bounties;
			CompletedTournamentsCount += data.CompletedTournamentsCount;
			BuyinsCount += data.BuyinsCount;
			HandsCount += data.HandsCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TournamentsWinData Add(PlayerTournamentSummary summary, TournamentInfo tournamentInfo, Currencies currency)
		{
			if (summary == null)
			{
				throw new ArgumentNullException("summary");
			}
			if (tournamentInfo == null)
			{
				throw new ArgumentNullException("tournamentInfo");
			}
			// Prize, bounties and invested money are converted from the tournament's currency to
			// the target currency before they are summed.
			float prize = CurrencyExtensions.ConvertCurrencies(summary.Prize, tournamentInfo.Currency, currency);
			float bounties = CurrencyExtensions.ConvertCurrencies(summary.Bounties, tournamentInfo.Currency, currency);
			// A null investment counts as 0, so that tournament adds only to the counts and
			// HandsCount.
			double? moneyInvested = summary.TotalMoneyInvested(tournamentInfo);
			double invested = moneyInvested.HasValue ? moneyInvested.GetValueOrDefault() : 0.0;
			double buyIn = CurrencyExtensions.ConvertCurrencies(invested, tournamentInfo.Currency, currency);
			if (buyIn > 0.0)
			{
				Prizes += prize;
				BuyIns += buyIn;
				ReturnedBuyinsCount += prize / buyIn;
				Bounties += bounties;
			}
			CompletedTournamentsCount++;
			BuyinsCount++;
			HandsCount += summary.HandsCount;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TournamentsWinData Clone()
		{
			// The object initializer can set the private setters because it runs inside the class.
			return new TournamentsWinData
			{
				Prizes = Prizes,
				Bounties = Bounties,
				BuyIns = BuyIns,
				CompletedTournamentsCount = CompletedTournamentsCount,
				HandsCount = HandsCount,
				BuyinsCount = BuyinsCount,
				ReturnedBuyinsCount = ReturnedBuyinsCount
			};
		}
	}
}
