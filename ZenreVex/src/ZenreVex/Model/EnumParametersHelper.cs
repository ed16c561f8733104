/*
 * Reads an enum-keyed dictionary of numbers as nullable flags, optional ranges or optional
 * numbers, with null meaning the key is absent; subclasses call these readers to fill their
 * fields.
 */
using System;
using Common;
using System.Collections.Generic;
using ZenreVex.Common;
using JetBrains.Annotations;

namespace ZenreVex.Model
{
    public class EnumParametersHelper<T>
    {
        [NotNull]
        protected readonly Dictionary<T, double> Pars;

        public EnumParametersHelper([NotNull] Dictionary<T, double> pars)
        {
            Pars = pars;
        }

        protected bool? GetBool(T par)
        {
            if (Pars.TryGetValue(par, out var d))
                return d.IsAlmostEqual(1);
            return null;
        }

        [CanBeNull]
        protected Range GetRange(T parLeft, T parRight)
        {

            // A range is null only when both bounds are absent. A missing left bound becomes 0 and
            // a missing right one positive infinity, so a right bound of 5 alone gives 0 to 5.
            if (!Pars.ContainsKey(parLeft) && !Pars.ContainsKey(parRight))
                return null;

            return new Range(GetDouble(parLeft) ?? 0, GetDouble(parRight) ?? double.PositiveInfinity);
        }

        protected double? GetDouble(T par)
        {
            if (Pars.TryGetValue(par, out var d))
                return d;
            return null;
        }
    }
}
