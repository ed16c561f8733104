/*
 * Holds one seated player's data and prints it as one line.
 */
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class PlayerMessageData
    {
        public string Nickname;
        public int SeatNmb;
        public Positions Position;
        public double InitialStacksize;
        public bool IsSittingOut;

        public override string ToString()
        {
            // A null argument formats as empty, so the sitting-out note appears only when
            // IsSittingOut is true.
            return string.Format("{0}, {1}, {2}, {3}{4}", this.Nickname, this.SeatNmb, this.InitialStacksize, this.Position, this.IsSittingOut ? ", seating out" : null);
        }
    }
}
