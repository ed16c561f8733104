using System;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Poker;
using Currencies = ZenreVex.Poker.Currencies;

namespace ZenreVex.Common
{
    public static class CurrencyExtensions
    {
        /// <summary>
        /// Divides by the currency's dollar ratio; with EuroToUsdRatio 1.25, 100 dollars gives 80
        /// euros. PlayMoney yields 0, Dollar and Undefined return the amount unchanged, and Points,
        /// Chips or any other value throw NotImplementedException.
        /// </summary>
        public static double DollarTo(this int amount, Currencies currency)
        {
            if (currency == Currencies.Euro)
                return amount/ConfigCurrencies.I.EuroToUsdRatio;

			if (currency == Currencies.Pound)
				return amount / ConfigCurrencies.I.PountToUsdRatio;

			if (currency == Currencies.Yuan)
				return amount / ConfigCurrencies.I.YuanToUSDRatio;

			if (currency == Currencies.PlayMoney)
                return 0;

            switch (currency)
            {
                case Currencies.Dollar:
                case Currencies.Undefined:
					return amount;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Same mapping as the int overload, so converting into Points or Chips throws here too.
        /// </summary>
        public static double DollarTo(this double amount, Currencies currency)
        {
            if (currency == Currencies.Euro)
                    return amount/ConfigCurrencies.I.EuroToUsdRatio;

				if (currency == Currencies.Pound)
					return amount / ConfigCurrencies.I.PountToUsdRatio;

				if (currency == Currencies.Yuan)
					return amount / ConfigCurrencies.I.YuanToUSDRatio;

				switch (currency)
            {
				case Currencies.Undefined:
                case Currencies.Dollar:
					return amount;
				case Currencies.PlayMoney:
                    return 0;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Accepts only EUR, GBP, USD and RMB; any other unit, Chip included, throws
        /// InvalidOperationException, whereas ToCurrency returns null for the same input.
        /// </summary>
        public static Currencies ToCurrencyOrCatch(this AmountUnits units)
        {
            if (units == AmountUnits.EUR)
                return Currencies.Euro;

            if (units == AmountUnits.GBP)
                return Currencies.Pound;

            if (units == AmountUnits.USD)
                return Currencies.Dollar;

			if (units == AmountUnits.RMB)
				return Currencies.Yuan;

			throw new InvalidOperationException($"Can't amount unints {units} to currency. Probably rebuild stats required.");
        }
        public static Currencies? ToCurrency(this AmountUnits units)
        {
            if (units == AmountUnits.EUR)
                return Currencies.Euro;

            if (units == AmountUnits.GBP)
                return Currencies.Pound;

            if (units == AmountUnits.USD)
                return Currencies.Dollar;

			if (units == AmountUnits.RMB)
				return Currencies.Yuan;

			return null;
        }

        /// <summary>
        /// PlayMoney maps to Chip, but Chip does not map back through ToCurrency or
        /// ToCurrencyOrCatch, so this round trip is one-way; Undefined, Points and Chips throw.
        /// </summary>
        public static AmountUnits ToAmountUnits(this Currencies currency)
        {
            switch (currency)
            {
                case Currencies.Dollar:
                    return AmountUnits.USD;
                case Currencies.Euro:
                    return AmountUnits.EUR;
                case Currencies.Pound:
                    return AmountUnits.GBP;
                case Currencies.PlayMoney:
                    return AmountUnits.Chip;
				case Currencies.Yuan:
					return AmountUnits.RMB;
				default:
                    throw new InvalidOperationException($"Can't convert currency {currency} to amount units. Probably rebuild stats required.");
            }
        }

        /// <summary>
        /// Inverse of DollarTo: it multiplies by the ratio, so 80 euros at a ratio of 1.25 gives
        /// 100 dollars. Chips, Points and PlayMoney count as worth 0 dollars.
        /// </summary>
        public static double ToDollar(this double value, Currencies currency)
        {
			switch (currency)
            {
                case Currencies.Dollar:
				case Currencies.Undefined:
					return value;
				case Currencies.Chips:
					return 0;
				case Currencies.Euro:
                    return value*ConfigCurrencies.I.EuroToUsdRatio;
                case Currencies.Pound:
                    return value*ConfigCurrencies.I.PountToUsdRatio;
				case Currencies.Yuan:
					return value*ConfigCurrencies.I.YuanToUSDRatio;
				case Currencies.Points:
				case Currencies.PlayMoney:
					return 0;
				default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Widens to double for the conversion and rounds the result back to float precision.
        /// </summary>
        public static float ToDollar(this float value, Currencies currency)
        {
            return (float)ToDollar((double)value, currency);
        }


        /// <summary>
        /// Reads the target from ConfigCurrencies.I.MainCurrency on each call, so results follow
        /// changes to that setting.
        /// </summary>
        public static double InMainCurrency(this int value, Currencies from)
        {
            return ConvertCurrencies(value, from, ConfigCurrencies.I.MainCurrency);
        }

        public static double ConvertCurrencies(this int value, Currencies from, Currencies to)
        {
            return ConvertCurrencies((double)value, from, to);
        }

        public static float ConvertCurrencies(this float value, Currencies from, Currencies to)
        {
            return (float)ConvertCurrencies((double)value, from, to);
        }

        public static double ConvertCurrencies(this double value, Currencies from, Currencies to)
        {
            if(from == to)
                return value;

            return ToDollar(value, from).DollarTo(to);
        }


        /// <summary>
        /// Matches the whole string against a single symbol; anything else, including null and the
        /// "Pt" that ToAbbreviation produces for Points, throws InvalidOperationException.
        /// </summary>
        public static Currencies ReadCurrency(this string str)
        {
            switch (str)
            {
                case "$":
                    return Currencies.Dollar;
                case "€":
                    return Currencies.Euro;
				case "£":
					return Currencies.Pound;
				case "¥":
					return Currencies.Yuan;
				default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns null rather than a symbol for PlayMoney, Undefined and Chips, so callers must
        /// handle a null result.
        /// </summary>
        public static string ToAbbreviation(this Currencies currency)
        {
            switch (currency)
            {
                case Currencies.Dollar:
                    return "$";
                case Currencies.Euro:
                    return "€";
                case Currencies.Pound:
                    return "£";
                case Currencies.Yuan:
                    return "¥";
                case Currencies.Points:
                    return "Pt";
                case Currencies.PlayMoney:
                case Currencies.Undefined:
					return null;
				case Currencies.Chips:
					return null;
				default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Any JalriVo.Currency value other than the six listed throws NotImplementedException.
        /// </summary>
        public static Currencies ToCurrencies(this JalriVo.Currency c)
        {
            switch (c)
            {
                case JalriVo.Currency.USD:
                    return Currencies.Dollar;
                case JalriVo.Currency.EUR:
                    return Currencies.Euro;
                case JalriVo.Currency.GBP:
                    return Currencies.Pound;
                case JalriVo.Currency.RMB:
                    return Currencies.Yuan;
                case JalriVo.Currency.Points:
                    return Currencies.Points;
				case JalriVo.Currency.Chips:
					return Currencies.Chips;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
