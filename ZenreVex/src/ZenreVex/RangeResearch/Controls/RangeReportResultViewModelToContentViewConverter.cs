/*
 * Picks the content shown for a range report result in a multi-binding. An unselected item gets no
 * content. A result in custom stat mode gets a preflop or postflop stat popup, chosen by its
 * custom filter and wrapped in a margin and a border. Any other result gets the output of
 * StatisticsViewDataConveter. Every view is built from the result view model's own
 * StatisticsViewData and StatisticsViewContext.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.RangeResearch.Controls
{
    public class RangeReportResultViewModelToContentViewConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects four bound values in a fixed order: view data, view context, selection flag and
        /// result view model. The casts fail if any value arrives with another type.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var viewData = (StatisticsViewData)values[0];
            var viewContext = (StatisticsViewContext)values[1];
            var isSelected = (bool)values[2];
            var resultVm = (RangeReportResultViewModel)values[3];

            // Returning null here means views are only built for the selected result.
            if (!isSelected)
                return null;

            if (resultVm.IsCustomStatMode)
            {
                // The popup views need stat data that is already loaded, so missing StatData is
                // treated as an error rather than shown as an empty view.
                if (resultVm.StatisticsViewData.StatData == null)
                {
                    throw new InvalidOperationException("resultVm.StatisticsViewData.StatData should be filled until building report result view");
                }

                // Preflop filters get the preflop popup, and every other custom filter falls
                // through to the postflop popup below.
                if (resultVm.Result.Header.Report.CustomFilter.IsPreflopFilter())
                {
                    return new PreflopStatPopupView(0, resultVm.StatisticsViewData, resultVm.StatisticsViewContext, resultVm.Result.Header.Report.CustomFilter).WithMargin(20, 20, 0, 0).PackIntoBorder("#353535", 3);
                }

                return new PostflopStatPopupView(0, resultVm.StatisticsViewData, resultVm.StatisticsViewContext, resultVm.Result.Header.Report.CustomFilter).WithMargin(20, 20, 0, 0).PackIntoBorder("#353535", 3);
            }

            return new StatisticsViewDataConveter().Convert(new object[] { resultVm.StatisticsViewData, resultVm.StatisticsViewContext }, null, null , null);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so a binding that writes back fails here.
            throw new NotSupportedException();
        }
    }
}
