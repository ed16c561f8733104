using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo
{
    /// <summary>
    /// The start of a hand as the live client reports it: table, stakes and seated players
    /// </summary>
    public class StartHandLive
    {
        public int RoomId;
        public DateTime Date;
        public long GameNumber;
        public string TableName;
        public int TableSize;
        public Currency Currency;
        public double SBAmount;
        public double BBAmount;
        public double Ante;
        public double Straddle;
        public bool IsTourney;
        public bool IsOmaha;
        public bool IsLimit;
        public bool IsPotLimit;
        public bool IsCap;
        public bool IsZoom;
        /// <summary>
        /// Lookups take the first match, so a repeated seat number hides the later player.
        /// </summary>
        public List<PlayerSeatInfoLive> Seats = new List<PlayerSeatInfoLive>();

        /// <summary>
        /// Null when no seat has IsHero.
        /// </summary>
        public PlayerSeatInfoLive Hero => Seats.FirstOrDefault(x => x.IsHero);

        public bool HasHero => Hero != null;

        /// <summary>
        /// A straddle counts only when its amount is above zero.
        /// </summary>
        public bool HasStraddle => Straddle > 0;

        public PlayerSeatInfoLive FindDealer() => Seats.FirstOrDefault(x => x.IsDealer);

        public PlayerSeatInfoLive FindSeat(int seatNmb) => Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);

        /// <summary>
        /// Nickname of the player on seatNmb
        /// </summary>
        /// <exception cref="InvalidOperationException">No player sits on seatNmb</exception>
        public string GetNickname(int seatNmb)
        {
            var seat = FindSeat(seatNmb);
            if (seat == null)
                throw new InvalidOperationException($"No player on seat #{seatNmb} in hand #{GameNumber}");
            return seat.Nickname;
        }
    }
}
