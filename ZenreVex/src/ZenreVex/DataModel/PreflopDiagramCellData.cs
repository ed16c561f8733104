/*
 * Defines compact protobuf-serialized records for preflop diagram cells. PreflopCellHandCountData
 * packs a raise flag and a hand count into one short. PreflopCellHandData packs a hand's cell,
 * date, vs-hero, raise, bet sizing and faced-bet flags into one int, next to its id and profit.
 * PreflopDiagramCellData keeps a cell's hand count with its hand id list.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    // Хар-ки для конкретной клетки PreflopDiagram'ы
    [ProtoContract]
    public class PreflopCellHandCountData
    {
        [ProtoMember(1)]
        public byte CellNmb;

        //последние 15 бит = кол-во рук в клетке         //1 бит = было ли бет\рейзов
        [ProtoMember(2)]
        public short HandsCountMask;

        public PreflopCellHandCountData()
        {
        }

        /// <summary>
        /// HandsCountMask is a short, so the flag sits in its sign bit; the shift sign-extends a
        /// negative value, and masking with 1 isolates the flag.
        /// </summary>
        public bool StoresRaiseCount => ((HandsCountMask >> 15) & 1) > 0;
        public int HandsCount => BitHelper.GetBits(HandsCountMask, 15, 0);

        public void IncrementHandsCount()
        {
            HandsCountMask = (short)BitHelper.SetBits(HandsCountMask, HandsCount + 1, 15, 0);
        }
    }

    [ProtoContract]
    public struct PreflopCellHandData
    {
        //14 bits = date played //1 bit = vs hero //8 bits = cellnmb //1 bit = raise //5 bits = betsizing //bit 29 = faced raise or bet //bit 30 = betsizing above 31
        [ProtoMember(1)]
        public int CellDataMask;

        [ProtoMember(2)]
        public int HandId;

        [ProtoMember(3)]
        public float ActionProfit;

        public PreflopCellHandData(int cellNmb, int handId, bool vsHero, int datePlayed, bool isRaise, int betSizinId, double actionProfit, bool facedRaiseOrBet)
        {
            // Bet sizing ids 32 to 63 are stored as the id minus 32 in the 5-bit field, with bit
            // 30 set; id 40 stores 8, and BetSizingId adds 32 back.
            int betSize = betSizinId > 31 ? betSizinId - 32 : betSizinId;
            int raiseValue = isRaise == true ? 1 : 0;
            int heroValue = vsHero == true ? 1 : 0;
            // Each PushBits places the next field below the earlier ones, so the first value
            // pushed ends highest: sizing at bit 24, raise at 23, cell at 15 to 22, vs hero at 14
            // and date at 0 to 13, matching the getters.
            CellDataMask = BitHelper.SetBool(BitHelper.SetBool(BitHelper.PushBits(BitHelper.PushBits(BitHelper.PushBits(BitHelper.PushBits(betSize, raiseValue, 1), cellNmb, 8), heroValue, 1), datePlayed, 14), 29, facedRaiseOrBet), 30, betSizinId > 31);
            HandId = handId;
            ActionProfit = (float)actionProfit;
        }

        public byte CellNmb => (byte)BitHelper.GetBits(CellDataMask, 8, 15);

        public bool StoresRaisedHand => BitHelper.GetBits(CellDataMask, 1, 23) > 0;

        public bool IsVsHero => BitHelper.GetBits(CellDataMask, 1, 14) > 0;

        public ushort DatePlayed => (ushort)BitHelper.GetBits(CellDataMask, 14, 0);

        public byte BetSizingId
        {
            get
            {
                byte result = (byte)BitHelper.GetBits(CellDataMask, 5, 24);
                if (BitHelper.GetBoolFromBits(CellDataMask, 30))
                {
                    result += 32;
                }

                return result;
            }
        }

        public bool FacedRaiseOrBet => BitHelper.GetBoolFromBits(CellDataMask, 29);
    }

    //Данные одной клетки PreflopDiagram'ы
    [ProtoContract]
    public class PreflopDiagramCellData
    {
        [ProtoMember(1)]
        public int CellNmb { get; set; }

        [ProtoMember(2)]
        public int HandsCount { get; set; }

        [ProtoMember(3)]
        public List<int> ListAvailableHandsId { get; set; }
    }
}
