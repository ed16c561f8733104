/*
 * Describes a filter over poker hands by variant, betting structure, cash or tournament, Zoom,
 * cap, straddle, and ranges for player count, table size and big blind amount, and is serialized
 * with protobuf-net. Hits tests one Hand against the filter, where each set flag narrows the match
 * and each range must contain the hand's value. IsSubtypeOf compares two filters and is true when
 * every restriction on the other one also holds on this one.
 */
using System;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ProtoBuf;

namespace ZenreVex.Poker {
    [ProtoContract, Serializable]
    public class GameType : IEquatable<GameType> {
        /// <summary>
        /// IsRequired makes protobuf-net write each member even when it holds its default, so false
        /// flags are still present in the serialized data.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool IsHoldem { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public bool IsOmaha { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public bool IsNoLimit { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public bool IsPotLimit { get; set; }
        [ProtoMember(5, IsRequired = true)]
        public bool IsLimit { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public bool IsCash { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public bool IsTourney { get; set; }
        [ProtoMember(9, IsRequired = true)]
        public bool IsZoom { get; set; }
        [ProtoMember(10, IsRequired = true)]
        public bool IsCap { get; set; }
        [ProtoMember(11, IsRequired = true)]
        public Range PlayersInHandRange { get; set; }
        [ProtoMember(12, IsRequired = true)]
        public Range BBAmountRange { get; set; }
        [ProtoMember(13, IsRequired = true)]
        public bool IsNoLimitOrPotLimit { get; set; } /* No Limit or Pot Limit or can be both Pot and No Limit */
        [ProtoMember(14, IsRequired = true)]
        public Range TableSizeRange { get; set; }
        [ProtoMember(15, IsRequired = true)]
        public bool HasStraddlePoster;

        /// <summary>Any hold'em cash game, no limit or pot limit, of any players and table size and any blinds
        /// (Empty and the default game types set their differences from this).</summary>
        public GameType() {
            IsHoldem = true;
            IsCash = true;
            IsNoLimitOrPotLimit = true;
            PlayersInHandRange = new Range(2, 10);
            BBAmountRange = Range.ZeroToInf;
            TableSizeRange = new Range(2, 10);
        }

        /// <summary>
        /// A fresh instance is built on each access, so callers may change it freely; it clears the
        /// three flags the constructor turns on but keeps the constructor's ranges.
        /// </summary>
        public static GameType Empty => new GameType {IsHoldem = false, IsCash = false, IsNoLimitOrPotLimit = false};
       
        /// <summary>
        /// All fourteen members must match, with ranges compared through their own Equals.
        /// </summary>
        public bool Equals(GameType other) {
            return this.IsNoLimit == other.IsNoLimit       && this.IsPotLimit == other.IsPotLimit &&
                   this.IsLimit == other.IsLimit           && this.IsZoom == other.IsZoom && 
                   this.BBAmountRange.Equals(other.BBAmountRange)      && this.TableSizeRange.Equals(other.TableSizeRange) &&
                   this.IsHoldem == other.IsHoldem         && this.IsOmaha == other.IsOmaha && 
                   this.IsCap == other.IsCap               && this.IsCash == other.IsCash && 
                   this.IsTourney == other.IsTourney       && PlayersInHandRange.Equals(other.PlayersInHandRange) &&
                   this.HasStraddlePoster == other.HasStraddlePoster &&
                   this.IsNoLimitOrPotLimit == other.IsNoLimitOrPotLimit;
        }

        /// <summary>
        /// A flag set on other must also be set on this, while flags set only on this are allowed.
        /// For example, a Zoom no-limit filter is a subtype of a plain no-limit one, but not the
        /// reverse.
        /// </summary>
        public bool IsSubtypeOf(GameType other)
        {
            if (other.IsCap    && !this.IsCap ||
                other.IsHoldem && !this.IsHoldem)
                return false;

            if (other.IsOmaha && !this.IsOmaha)
                return false;
            

            // Because && binds tighter than ||, the first clause fails only when this has neither
            // IsNoLimitOrPotLimit nor IsNoLimit, so a plain no-limit filter counts as a subtype of
            // a no-limit-or-pot-limit one.
            if (other.IsNoLimitOrPotLimit && !this.IsNoLimitOrPotLimit &&
                !this.IsNoLimit ||
                other.IsNoLimit && !this.IsNoLimit ||
                other.IsLimit   && !this.IsLimit ||
                other.IsCash    && !this.IsCash)
                return false;

            if (other.IsTourney)
            {
                if (!this.IsTourney)
                {
                    return false;
                }
            }

            // A range on other that reports IsFrom2To10 adds no restriction; otherwise it must
            // contain this filter's whole range.
            if (other.PlayersInHandRange.IsFrom2To10 == false &&
                other.PlayersInHandRange.Contains(this.PlayersInHandRange) == false)
                return false;

            if (other.TableSizeRange.IsFrom2To10 == false &&
                !other.TableSizeRange.Contains(this.TableSizeRange))
                return false;

            // The big blind range follows the same rule, with IsZeroToInf marking the unrestricted
            // range.
            if (other.BBAmountRange.IsZeroToInf == false && !other.BBAmountRange.Contains(this.BBAmountRange))
                return false;

            if (other.IsPotLimit && this.IsPotLimit == false || (other.IsZoom && this.IsZoom == false) ||
                 other.HasStraddlePoster && this.HasStraddlePoster == false)
                return false;

            return true;
        }

        public bool Hits(Hand hand)
        {
            // IsHoldem only excludes Omaha hands, and IsNoLimit excludes both limit and pot-limit
            // hands; the big blind range is tested whatever the flags.
            if ((IsCap && !hand.IsCap) ||
                (IsZoom && !hand.IsZoom) ||
                (IsNoLimit && hand.IsLimit) ||
                (IsNoLimit && hand.IsPotLimit) || /* No Limit can't be equal to Pot Limit */
                (IsPotLimit && hand.IsPotLimit == false) ||
                (IsLimit && hand.IsLimit == false) ||
                (IsHoldem && hand.IsOmaha) ||
                (IsOmaha && hand.IsOmaha == false) ||
                (HasStraddlePoster && !hand.HasStraddle) ||
                BBAmountRange.Contains(hand.BBAmount) == false)
            {
                return false;
            }

            // IsCash only rules out tournament hands, and the player count is the number of
            // entries in hand.Players.
            if (IsTourney && !hand.IsTourney || 
                IsCash && hand.IsTourney || 
                !PlayersInHandRange.Contains(hand.Players.Count) ||
                !TableSizeRange.Contains(hand.TableSize))
                return false;

            if (IsNoLimitOrPotLimit == false || hand.IsPotLimit)
                return true;

            // A no-limit-or-pot-limit filter never accepts a limit hand, even when it sets no
            // other betting flag.
            if (hand.IsLimit)
                return false;

            // A cap filter has already required a cap hand above, so this only rejects cap hands
            // under a filter without IsCap. For example, when its ranges hold, the default filter
            // accepts a pot-limit cap hand at the earlier return but rejects a no-limit cap hand
            // here.
            return IsCap || !hand.IsCap;
        }
    }
}
