using ZenreVex.Common;
using System;
using System.Collections.Generic;

namespace ZenreVex.Model.Builders
{
    public class HandOptionsBuilder
    {
        public static Dictionary<HandOptionParameters, double> Build(params Object[] pars)
        {
            if (pars == null)
                return new Dictionary<HandOptionParameters, double>();

            Dictionary<HandOptionParameters, double> res = new Dictionary<HandOptionParameters, double>();
            // Steps by two over the list; a repeated key makes Dictionary.Add throw
            // ArgumentException.
            for (int i = 0; i < pars.Length; i += 2)
                res.Add((HandOptionParameters)pars[i], Convert.ToDouble(pars[i + 1]));
            return res;
        }
    }
}
