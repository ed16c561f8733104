/*
 * Computes the share of a tournament prize pool paid to a finishing place. Heads-up and
 * double-or-nothing games are computed directly from the table size. Other cases are read from a
 * fixed per-room table matched on table size and place, and 0 is returned when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Poker
{
    public partial class TournamentStructureProvider
    {
        /// <summary>
        /// In each list, the third arguments of entries that share a first argument add up to 1, as
        /// in 0.50 + 0.30 + 0.20 or 0.35 + 0.65. Order within a list would only matter if two
        /// entries matched the same table size and place, since the lookup takes the first match.
        /// </summary>
        private static readonly Dictionary<Rooms, List<TournamentSettings>> dict = new Dictionary<Rooms, List<TournamentSettings>>
        {
            {
                Rooms.PokerStars, new List<TournamentSettings>
                {
                    new TournamentSettings(3, 1, 1),
                    new TournamentSettings(6, 2, 0.35),
                    new TournamentSettings(6, 1, 0.65),
                    new TournamentSettings(9, 1, 0.50),
                    new TournamentSettings(9, 2, 0.30),
                    new TournamentSettings(9, 3, 0.20)
                }
            },
            {
                Rooms.PartyPoker, new List<TournamentSettings>
                {
                    new TournamentSettings(3, 1, 1),
                    new TournamentSettings(6, 2, 0.40),
                    new TournamentSettings(6, 1, 0.60),
                    new TournamentSettings(10, 1, 0.50),
                    new TournamentSettings(10, 2, 0.30),
                    new TournamentSettings(10, 3, 0.20)
                }
            },
            {
                Rooms.Pacific, new List<TournamentSettings>
                {
                    new TournamentSettings(3, 1, 1),
                    new TournamentSettings(9, 1, 0.5),
                    new TournamentSettings(9, 2, 0.30),
                    new TournamentSettings(9, 3, 0.20),
                    new TournamentSettings(10, 1, 0.50),
                    new TournamentSettings(10, 2, 0.30),
                    new TournamentSettings(10, 3, 0.20)
                }
            },
            {
                Rooms.IPoker, new List<TournamentSettings>
                {
                    new TournamentSettings(3, 1, 1),
                    new TournamentSettings(6, 2,  0.30),
                    new TournamentSettings(6, 1,  0.70),
                    new TournamentSettings(9, 1, 0.50),
                    new TournamentSettings(9, 2, 0.30),
                    new TournamentSettings(9, 3, 0.20)
                }
            },
            {
                Rooms.WinningPokerNetwork, new List<TournamentSettings>
                {
                    new TournamentSettings(3, 1, 1),
                    new TournamentSettings(6, 2,  0.35),
                    new TournamentSettings(6, 1,  0.65),
                    new TournamentSettings(9, 1, 0.50),
                    new TournamentSettings(9, 2, 0.30),
                    new TournamentSettings(9, 3, 0.20)
                }
            },
            {
                Rooms.Winamax, new List<TournamentSettings>
                {
                    new TournamentSettings(3, 1, 1),
                    new TournamentSettings(5, 2,  0.35),
                    new TournamentSettings(5, 1,  0.65),
                    new TournamentSettings(6, 2,  0.35),
                    new TournamentSettings(6, 1,  0.65),
                    new TournamentSettings(10, 1, 0.50),
                    new TournamentSettings(10, 2, 0.30),
                    new TournamentSettings(10, 3, 0.20),
                    new TournamentSettings(9, 1, 0.50),
                    new TournamentSettings(9, 2, 0.30),
                    new TournamentSettings(9, 3, 0.20)
                }
            }
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetPrizePercentage(Rooms room, HandTournamentInfo info, int place) {
            // On a two-seat table the winner takes everything. This check runs before the
            // double-or-nothing rule, which would give the same 1 and 0 there.
            if (info.TableSize == 2)
            {
                return place == 1 ? 1 : 0;
            }

            if (info.IsDoubleOrNothing)
            {
                // Integer division rounds down, so on 10 seats places 1 to 5 are paid, and on 9
                // seats only places 1 to 4.
                if (place > info.TableSize / 2)
                {
                    return 0;
                }

                // Each paid place gets an equal share, for example 2.0 / 10 = 0.2 on ten seats or
                // about 0.222 on nine.
                return 2.0 / info.TableSize;
            }

            // The null-conditional chain yields null when GetValue returns no list or when no
            // entry has this table size and place, such as a place below the paid ones.
            var prizePercentage = dict.GetValue(room)?.FirstOrDefault(x => x.TableSize == info.TableSize && x.Place == place)?.Percentage;
            // The null from a failed lookup becomes a 0 share.
            return prizePercentage ?? 0;
        }

        #region Nested type: TournamentSettings

        private partial class TournamentSettings
        {
            /// <summary>
            /// These fields are readonly, so an entry is fixed once built and the shared static
            /// table cannot be changed through it.
            /// </summary>
            public readonly int TableSize;
            public readonly int Place;
            public readonly double Percentage;
        }

        #endregion
    }
}
