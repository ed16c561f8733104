using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Hud;

namespace ZenreVex.PokerMaster
{
    /// <summary>
    /// The PokerMaster settings: whether PokerMaster is of use to the user (the PokerMaster subscription is shown then)
    /// and where the HUD of a seat starts on PokerMaster's tables, as a share of the table's area, by table size and seat;
    /// a seat with none saved starts where it does on the other rooms' tables (HudOriginsProvider).
    /// </summary>
    [Serializable]
    public class ConfigPokerMaster : SingleFileObject<ConfigPokerMaster>
    {
        private static ConfigPokerMaster instance;

        public static ConfigPokerMaster I => instance ?? (instance = new ConfigPokerMaster().Load());

        public bool IsRelevantToUser;

        public List<PokerMasterHudOrigin> HudOrigins = new List<PokerMasterHudOrigin>();

        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            // Tolerates a null list. If several entries match the same table size and seat, the
            // first one wins.
            var saved = HudOrigins?.FirstOrDefault(x => x.TableSize == tableSize && x.SeatNmb == seatNmb);
            // Note the order of the arguments: the fallback takes the seat first and the table
            // size second, the reverse of this method.
            return saved?.Origin ?? HudOriginsProvider.GetOrigin(seatNmb, tableSize);
        }
    }

    /// <summary>Where the HUD of a seat starts on a PokerMaster table of the size given.</summary>
    [Serializable]
    public class PokerMasterHudOrigin
    {
        public int TableSize;
        public int SeatNmb;
        public Point Origin;
    }
}
