/*
 * Shows one statistic cell as text whose value comes from evaluating an expression stat against
 * the game-type stat data, and whose foreground comes from colour ranges. Update resets the font
 * options, resolves the stat and evaluates it, then picks a "--" placeholder, an infinity sign or
 * a rounded number. It then colours the text by the cell's own value or by another stat named by
 * ColorRangesDependancyId. OnColoraDependancyFilterDataChanged only recolours, flagging
 * RequiresUpdate. GetRootView reads the stat that Update resolved for its tooltip.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class ExpressionStatCellContentViewLogical : TextBlockLogical
    {
        private readonly StatCellContent<ExpressionStat> _statCellContent;
        private readonly StatisticsViewData _statisticsViewData;
        private readonly StatisticsViewContext _context;
        private double? _prevColorDependancyValue;
        /// <summary>
        /// Set by Update. It stays null before the first Update or when the entity lookup finds
        /// nothing, and then the tooltip shows the "not found" text.
        /// </summary>
        private ExpressionStat _expressionStat;


        public void OnColoraDependancyFilterDataChanged()
        {
            // A missing stat set or dependency stat passes null to GetColor. When no colour comes
            // back, the current foreground is kept.
            string color = ColorRangesHelper.GetColor(_statCellContent.ColorRanges, _statisticsViewData.GameTypeStatData?.GetStatData(_statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ?? FontOptions.Foreground;

            // RequiresUpdate is raised only when the colour actually changes, so repeated calls
            // with unchanged data trigger no redraw.
            if (color != null && color != FontOptions.Foreground)
            {
                FontOptions.Foreground = color;
                RequiresUpdate = true;
            }
        }

        public void Update()
        {
            // Starts from the cell's configured options, or the defaults when none are set, before
            // the colour ranges below adjust the foreground.
            FontOptions = (_statCellContent.FontOptions ?? FontOptions.Default).Clone();
            _expressionStat = _statCellContent.EntityId.GetEntity<ExpressionStat>();
            object value = _expressionStat == null ? null : ExpressionHelper.TryEvaluate(_expressionStat.Expression, _statisticsViewData.GameTypeStatData);
            // A missing result or NaN shows "--". So does a stat that depends on the board or on
            // hole cards while restrictions are applied.
            if (value == null || double.IsNaN(Convert.ToDouble(value, CultureInfo.InvariantCulture)) || (_context.IsRestrictionsApplied && _expressionStat != null && ( _expressionStat.DependsOnBoard()
                ||  _expressionStat.DependsOnHoleCardsPs())))
            {
                Text = "--";
            }
            else 
            if (_expressionStat != null && _expressionStat.IsLocked && !_context.IsPackPurchased(_expressionStat.PackId))
            {
                // A locked stat whose pack the context reports as not purchased is also hidden as
                // "--".
                Text = "--";
            }
            else 
            if (double.IsInfinity(Convert.ToDouble(value, CultureInfo.InvariantCulture)))
            {
                Text = "∞";
            }
            else
            {
                double dValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);

                // With the option on, a value of 99.9999 that counts as almost 100 is shown as 99.
                if (ConfigDataViewGeneral.I.Display99InsteadOf100 && dValue.IsAlmostEqual(100))
                    dValue = 99;

                // Values below the configured threshold keep one decimal. With a threshold of 10,
                // 7.46 becomes "7.5" and 23.6 becomes "24".
                Text = StatValueHelper.AddPrecedingZeroIfNeeded((dValue < ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal ? Math.Round(dValue, 1) : Math.Round(dValue)).ToString(CultureInfo.InvariantCulture), _context);

                if (dValue > 1000)
                {
                    // The value is truncated to an int first, so 1234.7 is formatted from 1234.
                    Text = BigNumberHelper.GetFormatted((int)dValue);
                }

                // This colour from the stat's own value is overwritten by the block below, which
                // runs whenever ranges exist.
                if (_statCellContent.ColorRanges != null && _statCellContent.ColorRanges.Count > 0)
                    FontOptions.Foreground = ColorRangesHelper.GetColor(_statCellContent.ColorRanges, Convert.ToDouble(value ?? 0, CultureInfo.InvariantCulture)) ?? FontOptions.Foreground;
            }



            if (_statCellContent.ColorRanges != null && _statCellContent.ColorRanges.Count > 0)
            {
                double? colorDependancyValue = null;

                // Without restrictions and with a dependency id, colour follows that other stat.
                // If that stat is missing, the value stays null. Otherwise the cell's own value is
                // used, or 0 when there is no result.
                if (!_context.IsRestrictionsApplied && _statCellContent.ColorRangesDependancyId != 0)
                {
                    var stat = _statisticsViewData.GameTypeStatData?.GetStatData(_statCellContent.ColorRangesDependancyId);

                    if (stat != null)
                    {
                        colorDependancyValue = stat.StatValueDouble();
                    }
                }
                else
                    colorDependancyValue = Convert.ToDouble(value ?? 0, CultureInfo.InvariantCulture);
           
                // Under restrictions only the first two colour ranges take part.
                FontOptions.Foreground = ColorRangesHelper.GetColor(_context.IsRestrictionsApplied 
                        ? _statCellContent.ColorRanges.Take(2).ToList() 
                        : _statCellContent.ColorRanges, colorDependancyValue) ??
                FontOptions.Foreground;
            }
        }

        public override System.Windows.FrameworkElement GetRootView()
        {
            var textBlock = base.GetRootView().Cast<TextBlock>();

            // Fixing the line height to the font size under BlockLineHeight keeps the block's
            // height equal to one font size per line.
            textBlock.LineHeight = textBlock.FontSize;
            textBlock.ToolTip = _expressionStat?.Name ?? $"Expression stat not found ({_statCellContent.EntityId})";
            textBlock.LineStackingStrategy = System.Windows.LineStackingStrategy.BlockLineHeight;


            return this.SetProperties(textBlock);
        }

        public override string ToString()
        {
            // Produces text such as "45.3 [ES: name]". The name part is empty when no stat was
            // resolved.
            return $"{Text} [ES: {_expressionStat?.Name}]";
        }
    }
}
