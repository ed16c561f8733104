/*
 * Formats a WinGraphSummary's played time as an "active" label for binding, showing total whole
 * hours followed by the minutes part, each with its localized unit abbreviation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Common;

namespace ZenreVex.DataView
{
    public class WinSummaryToActiveTimeConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var selectedDate = (WinGraphSummary)value;
            // Casting TotalHours truncates, so days count as hours; for example, 1 day 2 h 5 min
            // gives 26 hours and 5 minutes.
            return $"{Properties.Common.Active} {(int)selectedDate.TimePlayed.TotalHours}{Properties.Common.HoursAbbreviation} {selectedDate.TimePlayed.Minutes}{Properties.Common.MinutesAbbreviation}";
        }
    }
}
