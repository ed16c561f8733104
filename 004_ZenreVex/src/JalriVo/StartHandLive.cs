using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo
{
    /// <summary>
    /// The start of a live hand as the live client reports it: the table, the game and the seats.
    /// </summary>
    public class StartHandLive
    {
        public int RoomId { get; set; }
        public DateTime Date { get; set; }
        public long GameNumber { get; set; }
        public string TableName { get; set; }
        public int TableSize { get; set; }
        public Currency Currency { get; set; }
        public double SBAmount { get; set; }
        public double BBAmount { get; set; }
        public double Ante { get; set; }
        public double Straddle { get; set; }
        public bool IsTourney { get; set; }
        public bool IsOmaha { get; set; }
        public bool IsLimit { get; set; }
        public bool IsPotLimit { get; set; }
        public bool IsCap { get; set; }
        public bool IsZoom { get; set; }
        public List<PlayerSeatInfoLive> Seats { get; set; } = new List<PlayerSeatInfoLive>();

        public bool HasStraddle => Straddle > 0.001;

        public PlayerSeatInfoLive Hero => Seats.FirstOrDefault(x => x.IsHero);

        public bool HasHero => Hero != null;

        public PlayerSeatInfoLive FindDealer() => Seats.FirstOrDefault(x => x.IsDealer);

        /// <summary>The nickname of the player on the seat; an error when the seat is empty.</summary>
        public string GetNickname(int seatNmb)
        {
            var seat = Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);
            if (seat == null)
                throw new InvalidOperationException($"No player on seat {seatNmb}");
            return seat.Nickname;
        }
    }
}
