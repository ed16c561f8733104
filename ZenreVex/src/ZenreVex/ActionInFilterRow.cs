/*
 * Holds a list of ActionInFilter entries together with a string hash; the empty constructor sets
 * neither field.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Model;

namespace ZenreVex
{
    public class ActionInFilterRow
    {
        public List<ActionInFilter> Actions;
        public string ActionsHash;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilterRow()
        {
        }
    }

}
