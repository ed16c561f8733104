/*
 * Captures a hand's game-type traits in a value struct and renders them as a short label with
 * limit kind, stake and table size. FromReportHandData copies the flags from the hand data. It
 * derives the cash/tourney pair from one value and infers no-limit from the other limit flags.
 * ToString builds the text from those fields.
 */
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public struct ReportGameType
    {
        public bool IsHoldem;

        public bool IsNoLimit;

        public bool IsPotLimit;

        public bool IsLimit;

        public bool IsCash;

        public bool IsTourney;

        public bool IsZoom;

        public bool IsCap;

        public int TableSize;

        public int BBAmount;

        public Currencies Currency;

        public bool HasStraddle;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ReportGameType FromReportHandData(ReportHandData data)
        {
            ReportGameType type = default(ReportGameType);

            var isTourney = data.IsTourney;
            // No-limit is inferred when the hand is neither limit nor pot-limit.
            type.IsNoLimit = !data.IsLimit && !data.IsPotLimit;
            type.IsLimit = data.IsLimit;
            type.IsPotLimit = data.IsPotLimit;
            type.IsCash = !isTourney;
            type.IsTourney = isTourney;

            type.IsCap = data.IsCap;
            type.IsZoom = data.IsZoom;

            // Set the actual TableSize using the initial active players count in the hand
            type.TableSize = data.InitialPlayersCount == 2 ? 2 : data.TableSize;
            type.BBAmount = data.BBAmount;
            type.Currency = data.Currency;
            type.HasStraddle = data.HasStraddle;

            return type;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            string str;

            if (IsLimit)
            {
                // Limit labels show the big blind divided by 100 with integer division, and the
                // big bet as twice that. With BBAmount 400 the label reads "LIM 4/8", with the
                // currency abbreviation after each number; with 250 it truncates to 2/4.
                var bb = BBAmount / 100;
                str =
                    $@"LIM {bb}{Currency.ToAbbreviation()}/{bb*2}{Currency.ToAbbreviation()}, {(TableSize == 2 ? "HU" : $"{TableSize}max")}";
            }
            else
            {
                // Other games print BBAmount as stored, for example "NL 200" followed by the
                // abbreviation. ", Straddle" is appended when set, since a null in the
                // interpolation adds nothing. The label ends with "HU" for two seats or, for
                // example, "6max".
                str =
                    $@"{(IsNoLimit ? "NL " : IsLimit ? "LIM " : "PL ")}{BBAmount}{Currency.ToAbbreviation()}{(HasStraddle ? ", Straddle" : null)}, {(TableSize == 2 ? "HU" : $"{TableSize}max")}";
            }

            if (IsCap)
                str += ", CAP";

            if (IsZoom)
                str += ", Fast";

            return str;
        }
    }
}
