/*
 * Formats a Dictionary<TKey,TValue> as log text, with each entry rendered as "key: value" plus a
 * newline. A null object yields the text "null" and is never cast.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common.SkinEditor;

#endregion

namespace ZenreVex.Common
{
    public class DictionaryLogConverter<TKey, TValue> : ILogConverter
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Convert(object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            return obj.Cast<Dictionary<TKey, TValue>>().AggregateToStr(x => x.Key + ": " + x.Value + "\n");
        }

        #endregion
    }
}
