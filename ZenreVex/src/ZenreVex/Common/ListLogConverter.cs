/*
 * Formats any IList as log text with one element per line. A null object gives "null" and a list
 * with no items gives "empty".
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common.SkinEditor;

#endregion

namespace ZenreVex.Common
{
    public class ListLogConverter : ILogConverter
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Convert(object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            string res = null;

            foreach (object childObj in obj.Cast<IList>())
            {
                res += childObj + "\n";
            }

            // res stays null only when the loop never ran. A null element still appends "\n", so a
            // list holding one null is not reported as "empty".
            if (res == null)
            {
                return "empty";
            }

            return res.CutLastChar();
        }

        #endregion
    }
}
