/*
 * Plain data holder that pairs a hand with a hero name, a filter group and the view context used
 * to show it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    public class HandGroupedListItem
    {
        public Hand Hand { get; set; }
        public string Heroname { get; set; }
        public FilterGroup Group { get; set; }
        public HandViewContext Context { get; set; }
    }
}
