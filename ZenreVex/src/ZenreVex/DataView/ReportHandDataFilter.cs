/*
 * Holds a serializable set of hand-level report criteria and tests hands against them. Hits
 * rejects a hand at the first failing criterion and finishes with the hour-of-day window.
 * HitsAllHands reports whether every criterion is neutral: false flags, null nullables, zero
 * position masks, and ranges that overlap those of a freshly built filter. Equals compares the
 * criteria field by field.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public partial class ReportHandDataFilter : IEquatable<ReportHandDataFilter>
    {
        /// <summary>
        /// ProtoMember numbers identify fields in stored data, so changing or reusing a number
        /// makes previously serialized filters read into the wrong field.
        /// </summary>
        [ProtoMember(1)]
        public Rooms? Room;

        [ProtoMember(2)]
        public Range FishCount;

        [ProtoMember(3)]
        public Range BbAmount;

        /// <summary>
        /// The boolean flags only narrow the result: true requires the hand to have the trait,
        /// while false accepts hands with or without it.
        /// </summary>
        [ProtoMember(4)]
        public bool IsZoom;

        [ProtoMember(5)]
        public bool IsCap;

        [ProtoMember(6)]
        public bool IsLimit;

        [ProtoMember(7)]
        public bool IsPotLimit;

        [ProtoMember(8)]
        public Range PlayersInHand;

        [ProtoMember(9)]
        public Range TableSize;

        [ProtoMember(10)]
        public Range InitialStacksize;

        /// <summary>
        /// Null accepts any hand; true or false requires the hand's showdown value to match.
        /// </summary>
        [ProtoMember(11)]
        public bool? WentToShowdown;

        [ProtoMember(12)]
        public int? DistanceToFish;

        [ProtoMember(13)]
        public Range MaxFishVpip;

        [ProtoMember(14)]
        public bool IsNoLimit;

        [ProtoMember(15)]
        public bool IsHoldem;

        [ProtoMember(16)]
        public bool IsOmaha;

        [ProtoMember(17)]
        public Range CurrentSessionLengthMinutes;

        [ProtoMember(18)]
        public PreflopRangeHoldem PreflopRange;

        [ProtoMember(19)]
        public bool WonHand;

        [ProtoMember(20)]
        public bool SomeonePostedBlindsOutOfQueue;

        [ProtoMember(21)]
        public ReportHandDataActionFilter ActionFilter;

        [ProtoMember(22)]
        public Positions PlayerPositions;

        [ProtoMember(23)]
        public Positions PositionsOfFirstRaiser;

        [ProtoMember(24)]
        public bool IsInPositionFlop;

        [ProtoMember(25)]
        public bool IsOutOfPositionFlop;

        [ProtoMember(26)]
        public bool IsRegularTable;

        /// <summary>
        /// Hour-of-day window, inclusive at both ends, checked by HitsDatePlayedHour; when both
        /// ends are 0 the window is off.
        /// </summary>
        [ProtoMember(27)]
        public int DatePlayedHourLeft;

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is zero, instead of leaving
        /// it out.
        /// </summary>
        [ProtoMember(28, IsRequired = true)]
        public int DatePlayedHourRight;

        /// <summary>
        /// A single shared instance made by the parameterless constructor, so a change to its
        /// fields is seen by every user of Default.
        /// </summary>
        public static ReportHandDataFilter Default = new ReportHandDataFilter();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hits(ReportHandData data)
        {
            // Position masks are bit flags. Zero means any position; otherwise the hand's position
            // must intersect the mask.
            if (!ActionFilter.Hits(data) || PlayerPositions != 0 && !PlayerPositions.Intersect(data.Position)) 
                return false;

            // With a first-raiser mask set, hands whose first raiser is null are rejected.
            if (PositionsOfFirstRaiser != 0 &&
                (data.PositionOfFirstRaiser == null || !PositionsOfFirstRaiser.Intersect(data.PositionOfFirstRaiser.Value)))
                return false;

            if (IsInPositionFlop && !data.IsInPositionFlop)
                return false;

            // Room null means any room. The stake range is compared against the big blind in
            // dollars or chips, not against the raw BBAmount.
            if (IsOutOfPositionFlop && !data.IsOutOfPositionFlop ||
                Room != null && data.Room != Room ||
                !FishCount.Contains(data.FishCount) ||
                !BbAmount.Contains(data.BbAmountInDollarsOrChips) ||
                IsZoom && !data.IsZoom)
                return false;

            if (IsCap && !data.IsCap)
                return false;

            if (IsRegularTable && data.IsRegularTable == false)
                return false;

            if (IsLimit && !data.IsLimit) 
                return false;

            if (IsPotLimit && !data.IsPotLimit) 
                return false;
            
            // IsNoLimit rejects limit and pot-limit hands, and IsHoldem works by rejecting Omaha
            // hands.
            if (IsNoLimit && (data.IsLimit || data.IsPotLimit)) 
                return false;

            if (IsHoldem && data.IsOmaha) 
                return false;

            // Stack depth is measured in big blinds: an initial stack of 10000 with BBAmount 100
            // gives 100.0, which must fall inside InitialStacksize. The fish VPIP test applies
            // only when MaxFishVpip does not overlap Range.ZeroTo100. In that case the hand needs
            // at least one fish, and its highest fish VPIP must lie in the range.
            if ((IsOmaha && !data.IsOmaha) ||
                !PlayersInHand.Contains(data.InitialPlayersCount) ||
                !TableSize.Contains(data.TableSize) ||
                !InitialStacksize.Contains((double) data.InitialStackSize / data.BBAmount) ||
                WentToShowdown.HasValue && data.WentToSd != WentToShowdown ||
                !MaxFishVpip.Overlaps(Range.ZeroTo100) &&
                (data.FishCount <= 0 || !MaxFishVpip.Contains(data.MaxFishVpip)))
                return false;

            // Null DistanceToFish means no seat-distance check is made.
            if (DistanceToFish != null)
            {
                if (!HitDistanceToFish(
                    data.Position,
                    data.FishPositions,
                    data.InitialPlayersCount,
                    data.FishCount,
                    data.HasStraddle)) 
                    return false;
            }

            if (PreflopRange != null)
            {
                var cellNmb = data.HoleCardsCellNmb;

                // The preflop range is indexed by the hand's hole-card cell number, so a hand with
                // a null cell number fails any preflop range.
                if (cellNmb == null || !PreflopRange.Range[cellNmb.Value]) 
                    return false;
            }

            return HitsDatePlayedHour(data.Date);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HitsDatePlayedHour(DateTime datePlayed)
        {
            // Both bounds zero means the window is off and every hour passes.
            if (DatePlayedHourLeft == 0 && DatePlayedHourRight == 0)
                return true;

            // Ordinary window: for example, 9 to 17 accepts hours 9 through 17.
            if (DatePlayedHourLeft <= DatePlayedHourRight)
            {
                if (DatePlayedHourLeft > datePlayed.Hour) 
                    return false;

                return datePlayed.Hour <= DatePlayedHourRight;
            }

            // When left is greater than right, the window wraps past midnight. With 22 and 3, hour
            // 23 passes through the final return and hour 2 passes here. Hour 10 fails, because 10
            // is greater than 3.
            if (datePlayed.Hour < DatePlayedHourLeft) 
                return datePlayed.Hour <= DatePlayedHourRight;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HitsAllHands()
        {
            // A fresh filter supplies the neutral ranges that each range criterion is compared
            // against.
            ReportHandDataFilter defaultFilter = new ReportHandDataFilter();

            if (!ActionFilter.HitsAllHands() || IsInPositionFlop || IsOutOfPositionFlop)
                return false;

            if (Room != null ||
                PositionsOfFirstRaiser != 0 ||
                PlayerPositions != 0 ||
                !FishCount.Overlaps(defaultFilter.FishCount) ||
                !BbAmount.Overlaps(defaultFilter.BbAmount) ||
                !PlayersInHand.Overlaps(defaultFilter.PlayersInHand) ||
                !TableSize.Overlaps(defaultFilter.TableSize) ||
                !InitialStacksize.Overlaps(defaultFilter.InitialStacksize) ||
                DistanceToFish != null ||
                !MaxFishVpip.Overlaps(defaultFilter.MaxFishVpip))
                return false;

            if (WentToShowdown != null || IsCap)
                return false;

            if (IsLimit || IsZoom)
                return false;

            if (IsRegularTable) 
                return false;

            // A preflop range counts as neutral when it is null or empty.
            if (IsPotLimit || IsNoLimit || IsHoldem || IsOmaha ||
                !CurrentSessionLengthMinutes.Overlaps(defaultFilter.CurrentSessionLengthMinutes) ||
                PreflopRange != null && !PreflopRange.IsEmpty ||
                DatePlayedHourRight != 0)
                return false;

            // Any nonzero hour bound makes the filter non-neutral.
            return DatePlayedHourLeft == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HitDistanceToFish(
            Positions playerPosition, 
            Positions fishPositions, 
            int playersInHand,
            int fishCount, 
            bool hasStraddle)
        {
            // Requires a known fish position and exactly one fish; with none or several, the
            // criterion fails.
            if (fishPositions == 0) 
                return false;

            if (fishCount != 1)
                return false;

            // The distance may not exceed half the player count, using integer division: with 6
            // players -3 through 3 are allowed, and with 5 players -2 through 2.
            if (Math.Abs(DistanceToFish.Value) > playersInHand / 2)
                return false;

            // The player's position is moved DistanceToFish seats, taking the player count and any
            // straddle into account. The hand hits if that shifted seat's bit is among the fish
            // position bits.
            return ((int)fishPositions & (int)playerPosition.GetPositionShifted(
                DistanceToFish.Value, 
                playersInHand, 
                hasStraddle)) > 0;
        }

        /// <summary>
        /// Compares the criteria one by one and returns false at the first difference. PreflopRange
        /// goes through the static object.Equals, so two null ranges count as equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(ReportHandDataFilter other)
        {
            if (!ActionFilter.Equals(other.ActionFilter))
                return false;

            if (Room != other.Room)
                return false;

            if (IsInPositionFlop != other.IsInPositionFlop)
                return false;

            if (IsOutOfPositionFlop != other.IsOutOfPositionFlop)
                return false;

            if (PositionsOfFirstRaiser != other.PositionsOfFirstRaiser)
                return false;

            if (PlayerPositions != other.PlayerPositions)
                return false;

            if (!FishCount.Equals(other.FishCount))
                return false;

            if (!BbAmount.Equals(other.BbAmount))
                return false;

            if (IsZoom != other.IsZoom)
                return false;

            if (IsCap != other.IsCap)
                return false;

            if (IsRegularTable != other.IsRegularTable)
                return false;

            if (IsLimit != other.IsLimit)
                return false;

            if (IsPotLimit != other.IsPotLimit)
                return false;

            if (!PlayersInHand.Equals(other.PlayersInHand)) 
                return false;

            if (!TableSize.Equals(other.TableSize)) 
                return false;

            if (!InitialStacksize.Equals(other.InitialStacksize)) 
                return false;

            if (WentToShowdown != other.WentToShowdown) 
                return false;

            if (DistanceToFish != other.DistanceToFish)
                return false;

            if (!MaxFishVpip.Equals(other.MaxFishVpip))
                return false;

            if (IsNoLimit != other.IsNoLimit) 
                return false;

            if (IsHoldem != other.IsHoldem)
                return false;

            if (IsOmaha != other.IsOmaha)
                return false;

            if (!CurrentSessionLengthMinutes.Equals(other.CurrentSessionLengthMinutes))
                return false;

            if (!Equals(PreflopRange, other.PreflopRange))
                return false;

            if (DatePlayedHourRight != other.DatePlayedHourRight)
                return false;

            return DatePlayedHourLeft == other.DatePlayedHourLeft;
        }
    }
}
