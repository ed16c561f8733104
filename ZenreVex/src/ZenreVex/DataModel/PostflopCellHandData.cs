/*
 * Stores one postflop hand's entry for a filter group: the hand id, the action's profit, and a
 * single int, ExtraDataMask, that packs the board group, versus-hero flag, date played, bet sizing
 * and a faced-raise-or-bet flag. The constructor builds the mask and the read-only properties
 * unpack it. As the getters read it, bits 0–13 hold the date, bit 14 the versus-hero flag, bits
 * 15–22 the board group, bits 23–27 the bet sizing, bit 28 the faced flag and bit 29 the sizing's
 * high flag.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public struct PostflopCellHandData
    {               
        [ProtoMember(1)]
        public ushort FilterGroupId;
        [ProtoMember(2)]
        public int HandId;
        [ProtoMember(3)]
        public int ExtraDataMask;
        [ProtoMember(4)]
        public float ActionProfit;	

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PostflopCellHandData(ushort filterGroupId, int handid, ushort boardGroupId, bool vsHero, int datePlayed, int betSizingId, double actionProfit, bool facedRaiseOrBet)
        {
            HandId = handid;
            // Sizing ids above 31 are stored minus 32, with bit 29 set. Example: 40 stores 8 in
            // bits 23–27, and BetSizingId returns 32 + 8 = 40.
            var raisedSizingPush = betSizingId > 31
                ? BitHelper.PushBits(betSizingId - 32, boardGroupId, 8)
                : BitHelper.PushBits(betSizingId, boardGroupId, 8);
            var vsHeroInt = vsHero ? 1 : 0;
            // datePlayed is read back from 14 bits, so only values 0 to 16383 round trip.
            ExtraDataMask = BitHelper.SetBool(BitHelper.SetBool(BitHelper.PushBits(BitHelper.PushBits(raisedSizingPush,
                vsHeroInt, 1), datePlayed, 14), 28, facedRaiseOrBet), 29, betSizingId > 31);
            // Profit is narrowed from double to float for storage.
            ActionProfit = (float) actionProfit;
            FilterGroupId = filterGroupId;
        }

        public ushort BoardGroupId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ushort) ExtraDataMask.GetBits(8, 15); }
        }

        public bool VsHero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ExtraDataMask.GetBits(1, 14) > 0; }
        }

        public short DatePlayed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (short) ExtraDataMask.GetBits(14, 0); }
        }

        public byte BetSizingId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                byte betSizingId = 0;
                if (ExtraDataMask.GetBits(1, 29) > 0)
                {
                    betSizingId += 32;
                }
                betSizingId += (byte) ExtraDataMask.GetBits(5, 23);
                return betSizingId;
            }
        }

        public bool FacedRaiseOrBet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ExtraDataMask.GetBoolFromBits(28); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return $"handId = {HandId};filterGroup = {Workflow.Get<FilterGroupsIdRepository>().GetLongId(FilterGroupId).GetEntity<FilterGroup>()};  filterGroupId = {FilterGroupId}; boardGroupId = {BoardGroupId}; vsHero = {VsHero}; datePlayed={DatePlayed}; betSizingId={BetSizingId}";
        }
    }
}
