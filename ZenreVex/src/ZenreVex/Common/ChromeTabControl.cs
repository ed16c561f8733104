/*
 * Adds a way to reorder tabs by moving an entry inside the bound items list, so the tab strip
 * follows the source collection.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ObteTia;

namespace ZenreVex.Common
{
    public class ChromeTabControl : MaterialTabControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveTab(int fromIndex, int toIndex)
        {
            if (base.Items.Count == 0)
                return;

            if (fromIndex == toIndex)
                return;

            // Only an IList items source is reordered; with any other source the call does
            // nothing.
            if (base.ItemsSource is System.Collections.IList list)
            {
                object item = list[fromIndex];
                // Insert uses the index after removal, so moving 0 to 2 turns [A,B,C] into
                // [B,C,A].
                list.RemoveAt(fromIndex);
                list.Insert(toIndex, item);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChromeTabControl()
        {
        }
    }
}
