using System;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;
using Common;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class PlayerTournamentSummary
    {
        private long _tournamentId;
        private int _place;
        private float _prize;
        private float _bounties;
        private short _rebuysCount;
        private DateTime _dateStart;
        private DateTime _dateEnd;
        private short _handsCount;
        private bool _receivedDataFromSummary;

        ///<summary>
        ///Идентификатор турнира
        ///</summary>
        [ProtoMember(1)]
        public long TournamentId
        {
            get { return _tournamentId; }
            set { _tournamentId = value; }
        }
        ///<summary>
        ///Занятое место в турнире
        ///</summary>
        [ProtoMember(2)]
        public int Place
        {
            get { return _place; }
            set { _place = value; }
        }
        ///<summary>
        ///Размер выигрыша
        ///</summary>
        [ProtoMember(3)]
        public float Prize
        {
            get { return _prize; }
            set { _prize = value; }
        }
        [ProtoMember(4)]
        public float Bounties
        {
            get { return _bounties; }
            set { _bounties = value; }
        }

        ///<summary>
        ///Количество ребаев
        ///</summary>
        [ProtoMember(5)]
        public short RebuysCount
        {
            get { return _rebuysCount; }
            set { _rebuysCount = value; }
        }
        ///<summary>
        ///Дата начала турнира
        ///</summary>
        [ProtoMember(6)]
        public DateTime DateStart
        {
            get { return _dateStart; }
            set { _dateStart = value; }
        }
        ///<summary>
        ///Дата окончания турнира
        ///</summary>
        [ProtoMember(7)]
        public DateTime DateEnd
        {
            get { return _dateEnd; }
            set { _dateEnd = value; }
        }
        [ProtoMember(8)]
        public short HandsCount
        {
            get { return _handsCount; }
            set { _handsCount = value; }
        }
        [ProtoMember(9)]
        public bool ReceivedDataFromSummary
        {
            get { return _receivedDataFromSummary; }
            set { _receivedDataFromSummary = value; }
        }

        /// <summary>
        /// An end time that is unset or not after the start gives zero, so Duration is never
        /// negative.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (DateEnd <= DateStart)
                    return TimeSpan.Zero;

                return DateEnd - DateStart;
            }
        }

        /// <summary>
        /// Copies all nine stored properties into a new instance; every property is a value type,
        /// so later changes to one object leave the other untouched.
        /// </summary>
        public PlayerTournamentSummary Clone()
        {
            return new PlayerTournamentSummary
            {
                TournamentId = TournamentId,
                Place = Place,
                Prize = Prize,
                RebuysCount = RebuysCount,
                DateStart = DateStart,
                DateEnd = DateEnd,
                HandsCount = HandsCount,
                ReceivedDataFromSummary = ReceivedDataFromSummary,
                Bounties = Bounties
            };
        }

        /// <summary>
        /// Prize minus buy-in minus rebuy count times rebuy amount: prize 100, buy-in 10 and 2
        /// rebuys of 5 give 100 - 10 - 10 = 80. A null buy-in or rebuy amount gives null, and a
        /// null info throws ArgumentNullException.
        /// </summary>
        public double? NetWon(TournamentInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            if (!info.BuyIn.HasValue)
                return null;

            double buyInAndOrRebuys = Prize - info.BuyIn.Value;
            double allRebuys = RebuysCount;
            var rebuyAmount = info.RebuyAmount;
            double? rebuysCost = rebuyAmount == null ? null : allRebuys * rebuyAmount;

            double? invested = rebuysCost;
            if (invested == null)
                return null;

            return buyInAndOrRebuys - invested;
        }

        public double? NetWonInDollar(TournamentInfo info)
        {
            if (info.Currency == Currencies.Dollar)
                return NetWon(info);

            if (!info.BuyIn.HasValue)
                return null;

            double netwon = NetWon(info).Value;

            return netwon.ToDollar(info.Currency);
        }

        /// <summary>
        /// Buy-in plus rebuy count times rebuy amount, e.g. 10 + 2 × 5 = 20; a missing buy-in or
        /// rebuy amount gives null even when no rebuys were made.
        /// </summary>
        public double? TotalMoneyInvested(TournamentInfo info)
        {
            double? invested;

            if (!info.BuyIn.HasValue)
                return null;

            invested = info.BuyIn == null ? null : info.BuyIn;
            double allRebuys = RebuysCount;
            var rebuyAmount = info.RebuyAmount;
            double? rebuysCost = rebuyAmount == null ? null : allRebuys * rebuyAmount;

            if (!invested.HasValue || !rebuysCost.HasValue)
                return null;

            return invested.Value + rebuysCost.Value;
        }

        public double? TotalMoneyInvestedInDollar(TournamentInfo info)
        {
            if (!info.BuyIn.HasValue)
                return null;

            double invested = TotalMoneyInvested(info).Value;

            return invested.ToDollar(info.Currency);
        }
        
        /// <summary>
        /// Both records must share TournamentId, otherwise InvalidOperationException is thrown;
        /// rebuys, hands, prize and bounties are summed, and DateEnd becomes the later end.
        /// </summary>
        public void Add(PlayerTournamentSummary summary)
        {
            if (TournamentId != summary.TournamentId)
                throw new InvalidOperationException(
                    string.Format(
                        "Trying to union two PlayerTournamentSummary with different TournamentId : {0}, {1}",
                        TournamentId, summary.TournamentId));

            RebuysCount += summary.RebuysCount;
            DateEnd = DateTimeHelper.Max(DateEnd, summary.DateEnd);
            // A default DateTime marks an unknown start: an unset side takes the other side's
            // value, and only when both are set does the earlier one win.
            DateStart = summary.DateStart == default(DateTime)
                ? DateStart
                : DateStart == default(DateTime)
                    ? summary.DateStart
                    : DateTimeHelper.Min(DateStart, summary.DateStart);
            // A place of zero counts as unknown, so the incoming place replaces this one only when
            // it is nonzero.
            Place = summary.Place != 0 ? summary.Place : Place;
            HandsCount += summary.HandsCount;
            Prize += summary.Prize;
            Bounties += summary.Bounties;
        }
    }
}
