/*
 * Holds one tournament's data in protobuf form. Only the eight ProtoMember fields are stored. Most
 * flags and small values are packed into the single BitData long through GetBits and SetBits,
 * reading the arguments as width then offset. By those calls the layout is: speed type at bits
 * 0-1, table size at 2-4, a fallback room at 5-8, bounty at 9, initial big blind at 10-18,
 * currency at 20-22, MTT state at 23-24, double-or-nothing at 25, Omaha at 26, limit at 27, and
 * room at 28-34. DetectIsMtt infers whether this is a multi-table tournament from successive hands
 * and caches the answer in those bits.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ProtoBuf;

namespace ZenreVex.Poker
{
    [ProtoContract]
    public class TournamentInfo : IHasId<long>
    {
        [ProtoMember(1)]
        public long Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]  set; }

        [ProtoMember(2)]
        public float? BuyIn;

        /// <summary>
        /// Not serialized; it returns BuyIn widened to double.
        /// </summary>
        public double? RebuyAmount 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.BuyIn; }
        }

        [ProtoMember(3)]
        public float? Rake;

        [ProtoMember(4)]
        public short InitialStacksize;

        public double? InitialStacksizeInBb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.InitialStacksize <= 0 || this.InitialBbAmount <= 0 ? null :  (double?)this.InitialStacksize / this.InitialBbAmount; }
        }

        [ProtoMember(5)]
        public int TotalPlayers;

        [ProtoMember(6)]
        public long BitData;

        [ProtoMember(7)]
        public int TableIdHash;

        [ProtoMember(8)]
        public byte UniqueTournamentNameId;

        public int TableSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)this.BitData.GetBits(3, 2) + 2; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBits(value - 2, 3, 2); }
        }

        public TournamentSpeedTypes SpeedType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (TournamentSpeedTypes) this.BitData.GetBits(2, 0); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBits((int) value, 2, 0); }
        }

        public bool HasBounty 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.BitData.GetBoolFromBits(9); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBool(9, value); }
        }

        public int InitialBbAmount 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)this.BitData.GetBits(9, 10); }
            // Nine bits hold values up to 511.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBits((short)value, 9, 10); }
        }

        public Currencies Currency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Currencies)this.BitData.GetBits(3, 20); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBits((long)value, 3, 20); }
        }

        public bool? IsMtt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return BitData.GetNullableBoolFromBits(23); }
            // The nullable flag takes two bits, 23 and 24, so it can hold unset, false and true;
            // field 25 starts right after it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetNullableBool(value, 23); }
        }

        public bool IsDoubleOrNothing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.BitData.GetBoolFromBits(25); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBool(25, value); }
        }

        public bool IsOmaha
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.BitData.GetBoolFromBits(26); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBool(26, value); }
        }

        public bool IsLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.BitData.GetBoolFromBits(27); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBool(27, value); }
        }

        public Rooms Room
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A zero in the 7-bit room field means it was never set. The getter then reads the
                // 4-bit field at offset 5 instead, which the setter below never writes.
                long room = this.BitData.GetBits(7, 28);
                return room == 0 ? (Rooms)this.BitData.GetBits(4, 5) : (Rooms)room;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.BitData = BitData.SetBits((long)value, 7, 28); }
        }

        /// <summary>
        /// Returns the cached IsMtt when known. Otherwise it tests evidence from the hand in a
        /// fixed order and stores the first decisive answer in IsMtt, so later calls return at
        /// once. The first hand seen also records TableIdHash. When nothing decides, it returns
        /// null and leaves IsMtt unset, so the next hand is checked again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool? DetectIsMtt(Hand hand)
        {
            if (this.IsMtt != null)
            {
                return this.IsMtt;
            }

            // More than ten entrants cannot fit one table, so the tournament is multi-table.
            if (this.TotalPlayers > 10)
            {
                this.IsMtt = true;
                return this.IsMtt;
            }

            if(hand.TableNumber > 1)
            {
                this.IsMtt = true;
                return this.IsMtt;
            }

            int hash = hand.TableName.GetHashCode();
            // Zero means no table seen yet, so the first hand's table-name hash is stored. A later
            // hand from a differently named table means the player changed tables, which marks an
            // MTT.
            if (this.TableIdHash == 0)
            {
                this.TableIdHash = hash;
            }
            else if (this.TableIdHash != hash)
            {
                this.IsMtt = true;
                return this.IsMtt;
            }

            // For each player who left, a finishing place above 11 is checked before the prize, so
            // a deep finish marks MTT even when that player also won a prize.
            foreach (PlayerInHand player in hand.Players.Where(x => x.TournamentInfo.LeftTournament))
            {
                if (player.TournamentInfo.Place > 11)
                {
                    this.IsMtt = true;
                    return this.IsMtt;
                }

                //check only poker stars, cuz we don't know for sure if party tournaments finished correctly
                if (player.TournamentInfo.Prize > 0 && hand.Room == Rooms.PokerStars)
                {
                    this.IsMtt = false;
                    return this.IsMtt;
                }
            }

            if (hand.Players.Any(x => x.TournamentInfo.LeftTournament && x.TournamentInfo.Place > 11))
            {
                this.IsMtt = true;
                return this.IsMtt;
            }

            // These checks read the hand's own tournament info, not the fields of this object.
            if (hand.TournamentInfo.SpecialTournamentInfo != null && hand.TournamentInfo.SpecialTournamentInfo.IsMtt)
            {
                this.IsMtt = true;
                return this.IsMtt;
            }

            if (hand.TournamentInfo.IsDoubleOrNothing)
            {
                this.IsMtt = false;
                return this.IsMtt;
            }

            if (hand.IsSpinNGo)
            {
                this.IsMtt = false;
                return this.IsMtt;
            }

            // No rule applied; IsMtt stays null.
            return null;
        }

        public string UniqueTournamentName 
        {
            // Only the byte id is serialized; ConfigFeaturedTournaments converts between that id
            // and the name in both directions.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ConfigFeaturedTournaments.GetUniqueName(this.UniqueTournamentNameId); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.UniqueTournamentNameId = ConfigFeaturedTournaments.GetUniqueNameId(value); }
        }
    }
}
