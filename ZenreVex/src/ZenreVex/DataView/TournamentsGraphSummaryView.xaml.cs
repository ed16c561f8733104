/*
 * WPF value converters for the tournament graph summary view, plus that view's code-behind. Each
 * converter overrides Convert on the shared MarkupConverter base and turns one bound value into a
 * grid size, a count label, a date-range string or a brush.
 */
#region

using System;
using System.Windows.Controls;
using Common;

#endregion

namespace ZenreVex.DataView
{
    public class NullToGridLengthConverter : global::Common.MarkupConverter
    {
        #region Methods

        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null binding gives an Auto size, which fits content and ignores the 0; any other
            // value takes one star share of the remaining space.
            return value == null
                ? new System.Windows.GridLength(0, System.Windows.GridUnitType.Auto)
                : new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
        }

        #endregion
    }

    public class TournamentsCountToStringConverter : global::Common.MarkupConverter
    {
        #region Methods

        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a boxed int; null or any other type throws.
            var number = (int) value;

            // Exactly one uses the singular resource; every other count, zero included, gets the
            // plural label.
            if (number == 1)
                return "1 " + ZenreVex.Properties.Poker.Tournament;

            return number.ToStringWithComma() + " " + ZenreVex.Properties.Poker.Tournaments;
        }

        #endregion
    }

    public class TournamentsWinGraphSummaryToDateRangeConverter : global::Common.MarkupConverter
    {
        #region Methods

        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var winGraphSummary = value as TournamentWinGraphSummary;

            if (winGraphSummary == null)
                return null;

            // default(DateTime) marks a missing bound; with neither set there is nothing to show.
            if (winGraphSummary.DateStarts == default(DateTime) && winGraphSummary.DateEnds == default(DateTime))
                return null;

            // With one bound missing, only the other date is shown instead of a half-empty range.
            if (winGraphSummary.DateStarts == default(DateTime))
                return string.Format("{0:dd.MM.yyyy}", winGraphSummary.DateEnds);

            if (winGraphSummary.DateEnds == default(DateTime))
                return string.Format("{0:dd.MM.yyyy}", winGraphSummary.DateStarts);

            return string.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}",
                winGraphSummary.DateStarts, winGraphSummary.DateEnds);
        }

        #endregion
    }

    public class WonAmountToBrushLightBackgroundConverter : global::Common.MarkupConverter
    {
        #region Methods

        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var won = (double) value;

            // The sign test runs on the Rounded(2) result, so the first brush goes only to amounts
            // below zero after that call.
            return won.Rounded(2) < 0
                ? "#d63c0c".ToBrush()
                : "#53ae45".ToBrush();
        }

        #endregion
    }

    /// <summary>
    /// Логика взаимодействия для TournamentsGraphSummaryView.xaml
    /// </summary>
    public partial class TournamentsGraphSummaryView : UserControl
    {
        public TournamentsGraphSummaryView()
        {
            InitializeComponent();
        }
    }
}
