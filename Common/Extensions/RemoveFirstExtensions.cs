using System;
using System.Collections.Generic;

namespace Common
{
    public static class RemoveFirstExtensions
    {
        /// <summary>Removes the first item that matches, if there is one; tells whether it removed one.</summary>
        public static bool RemoveFirstIfExistst<T>(this List<T> list, Func<T, bool> match)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }
    }
}
