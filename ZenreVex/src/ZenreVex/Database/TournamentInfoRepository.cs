/*
 * Maintains one TournamentInfo per tournament id, built from imported hands and from tournament
 * summaries. Both import methods wait for loading to finish, then read, modify and store the entry
 * under one lock, so concurrent imports of the same tournament do not lose each other's changes.
 * Hands fill values still unknown or reported per hand, while a summary overwrites buy-in, rake,
 * player count and currency and returns the previous money values.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using Npgsql;

namespace ZenreVex.Database
{
    public class TournamentInfoRepository : EntitiesToSingleBlob<TournamentInfo, long>
    {
        private readonly object locker = new object();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportHand(Hand hand)
        {
            if (!hand.IsTourney)
                return;
            
            WaitUntilLoaded();
            
            lock (locker)
            {
                TournamentInfo tournament = Get(hand.TournamentInfo.TournamentId);
                if (tournament == null)
                {
                    tournament = new TournamentInfo
                    {
                        Id = hand.TournamentInfo.TournamentId,
                        BuyIn = (float)hand.TournamentInfo.BuyIn + (float)hand.TournamentInfo.Rake,
                        Rake = (float)hand.TournamentInfo.Rake,
                        SpeedType = hand.TournamentInfo.SpeedType,
                        TableSize = hand.TableSize,
                        Room = hand.Room,
                        Currency = hand.TournamentInfo.Currency,
                        HasBounty = hand.TournamentInfo.HasBounty,
                        IsDoubleOrNothing = hand.TournamentInfo.IsDoubleOrNothing,
                        IsOmaha = hand.IsOmaha,
                        IsLimit = hand.IsLimit,
                        UniqueTournamentName = hand.TournamentInfo.UniqueTournamentName
                    };
                }
                else
                {
                    tournament.TableSize = hand.TableSize;
                    tournament.SpeedType = hand.TournamentInfo.SpeedType;
                    tournament.HasBounty = hand.TournamentInfo.HasBounty;
                    tournament.IsDoubleOrNothing = hand.TournamentInfo.IsDoubleOrNothing;
                    tournament.IsOmaha = hand.IsOmaha;
                    tournament.IsLimit = hand.IsLimit;
                    // A tournament name already resolved to an id is kept; only unresolved entries
                    // take the hand's name.
                    if (tournament.UniqueTournamentNameId == 0)
                        tournament.UniqueTournamentName = hand.TournamentInfo.UniqueTournamentName;
                }

                if (tournament.InitialStacksize == 0 && IsSupportedHandForEntityUpdate(hand)) //filter rebuy, chip sale
                {
                    // Divides out rebuys to recover the starting stack: a player showing 3000
                    // after two rebuys gives 3000 / 3 = 1000, and the smallest such value across
                    // players is kept.
                    tournament.InitialStacksize = (short)hand.Players.Min(x => x.InitialStacksize / (1 + x.TournamentInfo.RebuysCount));
                    tournament.InitialBbAmount = (short)hand.BBAmount;
                }

                if (tournament.TotalPlayers == 0)
                {
                    // TotalPlayers is zero here, so this takes the highest finishing place on the
                    // hand; this and MTT detection run only until a nonzero count is stored.
                    tournament.TotalPlayers = Math.Max(tournament.TotalPlayers,  hand.Players.Max(x => x.TournamentInfo.Place));
                    tournament.DetectIsMtt(hand);
                }

                AddOrUpdate(tournament);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportTournamentSummary(TournamentSummaryParseData summaryData, out TournamentInfo overwrittedTournamentInfo)
        {
            WaitUntilLoaded();

            lock (locker)
            {
                TournamentInfo tournament = Get(summaryData.TournamentId);

                if (tournament == null)
                {
                    overwrittedTournamentInfo = null;
                    // A tournament first seen through its summary has nothing overwritten, and
                    // counts as MTT when it has more than 10 players.
                    AddOrUpdate(new TournamentInfo
                    {
                        Id = summaryData.TournamentId,
                        BuyIn = (float)summaryData.BuyInWithRake,
                        Rake = (float)summaryData.Rake,
                        TotalPlayers = summaryData.TotalPlayers,
                        Room = summaryData.Room,
                        Currency = summaryData.Currency,
                        IsMtt = summaryData.TotalPlayers > 10,
                        UniqueTournamentName = summaryData.UniqueTournamentName
                    });
                    return;
                }

                // Snapshot of the money fields before they are replaced, returned through the out
                // parameter.
                overwrittedTournamentInfo = new TournamentInfo
                {
                    BuyIn = tournament.BuyIn,
                    Rake = tournament.Rake,
                    Id = tournament.Id,
                    Currency = tournament.Currency,
                };
                tournament.BuyIn = (float)summaryData.BuyInWithRake;
                tournament.Rake = (float)summaryData.Rake;
                tournament.TotalPlayers = summaryData.TotalPlayers;
                tournament.Currency = summaryData.Currency;
                if (tournament.UniqueTournamentNameId == 0)
                    tournament.UniqueTournamentName = summaryData.UniqueTournamentName;
                // The stored entry is changed in place without AddOrUpdate, so the repository is
                // flagged for saving explicitly.
                RequiresSave = true;
            }
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Load()
	{
	    try
	    {
		base.Load();
	    }
	    catch (Exception exception)
	    {
		LogSessions.Database.LogException("Failed to load TournamentInfoRepository", exception);
		// Setting the loaded event before rethrowing releases anything blocked waiting for the
		// load to finish.
		LoadedManualResetEvent.Set();
		throw;
	    }
	}
	
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsSupportedHandForEntityUpdate(Hand hand)
        {
            // A hand qualifies only if every player's stack, truncated to an integer, is a
            // multiple of both 100 and the big blind; with a big blind of 20, 1500 passes and 1510
            // fails.
            return !hand.Players.Any(x => (int)x.InitialStacksize % 100 != 0 || (int)x.InitialStacksize % (int)hand.BBAmount != 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveCallback(object state)
        {
            ClearAndSave();
        }
    }
}
