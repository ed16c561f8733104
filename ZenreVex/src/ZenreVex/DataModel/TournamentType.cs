/*
 * Describes a kind of tournament as a value: room, format, table size, buy-in, rake, currency and
 * game flags. FromTournamentInfo copies these from a TournamentInfo, ToString builds a short label
 * piece by piece, and CompareTo orders types by game and format flags before money and room.
 */
namespace ZenreVex.DataModel
{
    using System;
    using System.Runtime.CompilerServices;

    using global::Common;

    using Common;

    using ZenreVex.DataView;
    using ZenreVex.Poker;

    public struct TournamentType : IComparable<TournamentType>, IHasCurrency
    {
        public Rooms Room;
        public bool IsMTT;
        public int TableSize;

        public double? BuyIn;
        public double? Rake;
        public bool HasBounty;

        public bool IsDoubleOrNothing;
        public bool IsOmaha;
        public bool IsLimit;

        public string UniqueTournamentName;

        private Currencies currency;

        public Currencies Currency
        {
            get => this.currency;
            set => this.currency = value;
        }

        /// <summary>
        /// Derived, not stored: true only for three-handed PartyPoker tables, and CompareTo uses it
        /// as a sort key.
        /// </summary>
        public bool IsSpinNGo => this.Room == Rooms.PartyPoker && this.TableSize == 3;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TournamentType FromTournamentInfo(TournamentInfo info)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            // BuyIn stores the buy-in without rake, so info 11 with rake 1 gives BuyIn 10 and Rake
            // 1. A missing IsMtt counts as not MTT.
            return new TournamentType
                   {
                       Room = info.Room,
                       IsMTT = info.IsMtt ?? false,
                       BuyIn = info.BuyIn - info.Rake,
                       Rake = info.Rake,
                       Currency = info.Currency,
                       IsDoubleOrNothing = info.IsDoubleOrNothing,
                       HasBounty = info.HasBounty,
                       IsLimit = info.IsLimit,
                       IsOmaha = info.IsOmaha,
                       TableSize = info.TableSize,
                       UniqueTournamentName = info.UniqueTournamentName,
                   };
        }

        #region Overrides

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            var result = string.Empty;

            if (this.BuyIn != null)
            {
                // For real currencies the abbreviation comes before the amount, and a positive
                // rake is appended as "+" with the abbreviation and amount. For Points the
                // abbreviation follows the amount and rake is left out.
                if (this.Currency != Currencies.Points)
                {
#pragma warning disable CalsaLia1001 // Do not use ToString()
                    // ReSharper disable once StringLiteralTypo
                    result += this.Currency.ToAbbreviation() + this.BuyIn.Value.Rounded(2);
#pragma warning restore CalsaLia1001 // Do not use ToString()

                    if (this.Rake != null && (this.Rake ?? 0) > 0)
                    {
#pragma warning disable CalsaLia1001 // Do not use ToString()
                        result += "+" + this.Currency.ToAbbreviation() + this.Rake.Value.Rounded(2);
#pragma warning restore CalsaLia1001 // Do not use ToString()
                    }
                }
                else
                {
#pragma warning disable CalsaLia1001 // Do not use ToString()
                    result += this.BuyIn.Value.Rounded(2) + this.Currency.ToAbbreviation();
#pragma warning restore CalsaLia1001 // Do not use ToString()
                }
            }
            else
            {
                // Without a buy-in, the localized unknown-buy-in text takes the amount's place,
                // and the rest of the label is still appended.
                result = Properties.Poker.UnknownBuyin;
            }

            // A unique name replaces the generic MTT/STT word, and further down it also suppresses
            // the Fifty50 and Knockout tags.
            if (!string.IsNullOrWhiteSpace(this.UniqueTournamentName))
            {
                result = result + ' ' + this.UniqueTournamentName;
            }
            else
            {
                result = result + ' ' + (this.IsMTT ? "MTT" : "STT");
            }

            if (this.IsOmaha)
            {
                result += " Omaha";
            }

            if (this.IsLimit)
            {
                result += " LIM";
            }

            // Only PokerStars gets a double-or-nothing tag; other rooms add nothing here.
            if (this.IsDoubleOrNothing && string.IsNullOrWhiteSpace(this.UniqueTournamentName))
            {
                switch (this.Room)
                {
                    case Rooms.PokerStars:
                        result += " Fifty50";
                        break;
                }
            }

            if (this.HasBounty && string.IsNullOrWhiteSpace(this.UniqueTournamentName))
            {
                result += " Knockout";
            }

            // Two seats show as HU; any other size shows its count, so 6 gives ", 6max".
            result += this.TableSize == 2 ? ", HU" : $", {this.TableSize}max";

            return result;
        }

        #endregion

        #region IComparable<TournamentType> Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(TournamentType other)
        {
            // Keys are checked in priority order, and false sorts before true for each flag, so
            // non-Omaha, non-limit and non-MTT types come first.
            if (this.IsOmaha != other.IsOmaha)
            {
                return this.IsOmaha.CompareTo(other.IsOmaha);
            }

            if (this.IsLimit != other.IsLimit)
            {
                return this.IsLimit.CompareTo(other.IsLimit);
            }

            if (this.IsMTT != other.IsMTT)
            {
                return this.IsMTT.CompareTo(other.IsMTT);
            }

            if (this.IsDoubleOrNothing != other.IsDoubleOrNothing)
            {
                return this.IsDoubleOrNothing.CompareTo(other.IsDoubleOrNothing);
            }

            if (this.IsSpinNGo != other.IsSpinNGo)
            {
                return this.IsSpinNGo.CompareTo(other.IsSpinNGo);
            }

            if (this.HasBounty != other.HasBounty)
            {
                return this.HasBounty.CompareTo(other.HasBounty);
            }

            if (this.TableSize != other.TableSize)
            {
                return this.TableSize.CompareTo(other.TableSize);
            }

            // A null BuyIn sorts first. When this side has a value and the other is null, the
            // Value's CompareTo receives a null object and returns 1, so null still sorts first.
            if (this.BuyIn != other.BuyIn)
            {
                if (this.BuyIn == null)
                {
                    return -1;
                }

                return this.BuyIn.Value.CompareTo(other.BuyIn);
            }

            // Rake follows the same null ordering as BuyIn.
            if (this.Rake != other.Rake)
            {
                if (this.Rake == null)
                {
                    return -1;
                }

                return this.Rake.Value.CompareTo(other.Rake);
            }

            if (this.Currency != other.Currency)
            {
                return this.Currency.CompareTo(other.Currency);
            }

            if (this.Room != other.Room)
            {
                return this.Room.CompareTo(other.Room);
            }

            // When every compared field matches, GetHashCode decides; fields not compared above,
            // such as UniqueTournamentName, affect order only through it.
            var hashCode = this.GetHashCode();

            return hashCode.CompareTo(other.GetHashCode());
        }

        #endregion
    }
}
