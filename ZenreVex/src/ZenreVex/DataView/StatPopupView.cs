/*
 * Builds the parts of a WPF statistics popup from Data.StatData: labelled values placed into a
 * Grid the caller supplies at a given row, or, in the parameterless overloads, horizontal
 * StackPanels added to this panel. Every label and value is styled from the public FontOptions
 * fields, so they must be set before any builder runs. Stat values go through StatTextBlock, which
 * may add a smaller, separately styled opportunities count. Grid builders use columns 0 to 4, and
 * each column after the first gets a left margin of 16.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using Common;

namespace ZenreVex.DataView
{
    public partial class StatPopupView : StackPanel
    {
        /// <summary>
        /// Every builder reads Data.StatData; the frequency builders also read Data.Psd and
        /// Data.GameTypeOption for the hand count.
        /// </summary>
        protected readonly StatisticsViewData Data;
        protected readonly StatisticsViewContext Context;

        public int FilterId { get; set; }
        public Filter Filter { get; set; }

        /// <summary>
        /// Labels use StatTitleFontOptions, values and ± dispersions use StatValueFontOptions,
        /// profits use the positive or negative style by sign, and GetHeaderTextBlock uses
        /// HeaderFontOptions.
        /// </summary>
        public FontOptions StatValueFontOptions;
        public FontOptions StatTitleFontOptions;
        public FontOptions AmountWonPositiveFontOptions;
        public FontOptions AmountWonNegativeFontOptions;
        public FontOptions HeaderFontOptions;
        /// <summary>
        /// Won Hand takes its own title and value cells in columns 0 and 1, while the two showdown
        /// stats each pack title and value into one panel in columns 2 and 3.
        /// </summary>
        protected void AddFinalStats(Grid grid, int row)
        {
            grid.AddChild(TitleTextBlock("Won Hand"), 0, row);
            grid.AddChild(StatTextBlock(Data.StatData.WonHandStatValue), 1, row);

            grid.AddHorizontalStackPanel(2, row).WithMargin(16, 0, 0, 0).WithChildren(TitleTextBlock("Went to SD"), StatTextBlock(Data.StatData.WentToSdStatValue));
            grid.AddHorizontalStackPanel(3, row).WithMargin(16, 0, 0, 0).WithChildren(TitleTextBlock("Won at SD"), StatTextBlock(Data.StatData.WonAtSdStatValue));
        }

        /// <summary>
        /// Inline form of the same three stats; the new panel is added to this view and also
        /// returned.
        /// </summary>
        protected StackPanel AddFinalStats()
        {
            return this.AddHorizontalStackPanel()
                .WithChildren(
                    StatTextBlock("Won hand ", Data.StatData.WonHandStatValue),
                    StatTextBlock("Went to sd ", Data.StatData.WentToSdStatValue).WithMargin(16, 0, 0, 0),
                    StatTextBlock("Won at sd", Data.StatData.WonAtSdStatValue).WithMargin(16, 0, 0, 0));
        }

        /// <summary>
        /// Columns 0 to 2 hold the total from Data.StatData; columns 3 and 4 hold the weak figures
        /// the caller passes in.
        /// </summary>
        protected void AddActionProfit(double weakActionProfitAvg, double weakActionProfitDispersion, Grid grid, int row)
        {
            double actionProfitPerGame = 0;
            // With zero cases the value shows "--" and no average is computed, which avoids
            // dividing by zero; passing 0 as opps keeps the count hidden.
            if (Data.StatData.Cases == 0)
            {
                grid.AddChild(TitleTextBlock("Action Profit (evbb)"), 0, row);
                grid.AddChild(TitleTextBlock("Total"), 1, row).WithMargin(16, 0, 0, 0);
                grid.AddChild(StatTextBlock("--", 0), 2, row);
                return;
            }

            // Average profit per case, rounded to two places.
            actionProfitPerGame = Math.Round((double)(Data.StatData.ActionProfit / Data.StatData.Cases), 2);
            grid.AddChild(TitleTextBlock("Action Profit (evbb)"), 0, row);
            grid.AddChild(TitleTextBlock("Total"), 1, row).WithMargin(16, 0, 0, 0);
            // A value of exactly zero gets the positive style; the dispersion is rounded to a
            // whole number.
            grid.AddChild(new TextBlock().WithInlines(
                new Run(" " + actionProfitPerGame.ToString(CultureInfo.InvariantCulture)).WithFontOptions(actionProfitPerGame >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions),
                new Run(string.Format(" (±{0})", Math.Round(Data.StatData.ActionProfitDispersion))).WithFontOptions(StatValueFontOptions)),
                2, row);

            // The weak columns are skipped when both weak figures are almost zero or when the weak
            // average is NaN; unlike the total, the weak average is printed unrounded.
            if (!(weakActionProfitAvg.IsAlmostZero() && weakActionProfitDispersion.IsAlmostZero()))
            {
                if (!double.IsNaN(weakActionProfitAvg))
                {
                    grid.AddChild(TitleTextBlock("Weak"), 3, row).WithMargin(16, 0, 0, 0);
                    grid.AddChild(new TextBlock().WithInlines(
                        new Run(weakActionProfitAvg.ToString(CultureInfo.InvariantCulture)).WithFontOptions(weakActionProfitAvg >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions),
                        new Run(string.Format(" (±{0})", Math.Round(weakActionProfitDispersion))).WithFontOptions(StatValueFontOptions)),
                        4, row);
                }
            }
        }

        /// <summary>
        /// Missing next-action data is replaced by an empty set, so HasOppsOnHerosAction alone
        /// decides whether the row appears. Column 1 stays empty. The first value joins the fold,
        /// call and raise strings with slashes and shows the folds' opps; the second joins bets and
        /// checks and shows the checks' opps.
        /// </summary>
        protected void AddNextActionStats(Grid grid, int row = 0)
        {
            var d = Data.StatData.NextActionsStatDatas ?? new NextActionStatDataSet();

            if (d.HasOppsOnHerosAction())
            {
                grid.Add(TitleTextBlock("Next actions"), 0, row);
                grid.AddHorizontalStackPanel(2, row).WithMargin(16, 0, 0, 0).WithChildren(TitleTextBlock("FCR"), StatTextBlock(string.Format("{0}/{1}/{2}", d.HeroFoldsValue.ValueString, d.HeroCallsValue.ValueString, d.HeroRaisesValue.ValueString), d.HeroFoldsValue.Opps));
                grid.AddHorizontalStackPanel(3, row).WithMargin(16, 0, 0, 0).WithChildren(TitleTextBlock("BX"), StatTextBlock(string.Format("{0}/{1}", d.HeroBetsValue.ValueString, d.HeroChecksValue.ValueString), d.HeroChecksValue.Opps));
            }
        }

        /// <summary>
        /// When there are no opportunities it returns a new, empty panel that is not attached to
        /// the view, so callers never get null.
        /// </summary>
        protected StackPanel AddNextActionStats()
        {
            var d = Data.StatData.NextActionsStatDatas ?? new NextActionStatDataSet();

            if (d.HasOppsOnHerosAction())
            {
                return this.AddHorizontalStackPanel()
                    .WithChildren(
                        TitleTextBlock("Next actions : FCR"),
                        StatTextBlock(string.Format("{0}/{1}/{2}", d.HeroFoldsValue.ValueString, d.HeroCallsValue.ValueString, d.HeroRaisesValue.ValueString), d.HeroFoldsValue.Opps).WithMargin(8, 0, 0, 0),
                        TitleTextBlock("BX").WithMargin(16, 0, 0, 0),
                        StatTextBlock(string.Format("{0}/{1}", d.HeroBetsValue.ValueString, d.HeroChecksValue.ValueString), d.HeroChecksValue.Opps).WithMargin(8, 0, 0, 0));
            }

            return new StackPanel();
        }

        protected TextBlock TitleTextBlock(string text)
        {
            return text.ToTextBlock(StatTitleFontOptions).AlignLeftCenter();
        }

        protected Run TitleInline(string text)
        {
            return text.ToRun(StatTitleFontOptions);
        }

        protected TextBlock StatTextBlock(StatValue statValue)
        {
            return StatTextBlock(statValue.ValueString, statValue.Opps);
        }

        /// <summary>
        /// The count is added only when 0 &lt; opps &lt;= MaxOppsToShowOpps. For example, with a
        /// maximum of 100, opps 40 shows the count, while 0 or 250 shows the value alone. Callers
        /// pass 0 to hide it on purpose.
        /// </summary>
        protected TextBlock StatTextBlock(string statValue, long opps)
        {
            TextBlock statTextBlock = new TextBlock();
            statTextBlock.Inlines.Add(GetStatValueInline(statValue));
            if (opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && opps > 0)
            {
                statTextBlock.Inlines.Add(GetOppsInline(opps));
            }

            return statTextBlock.AlignLeftCenter();
        }

        /// <summary>
        /// Same as the two-argument overload, but a title run in the title style comes first.
        /// </summary>
        protected TextBlock StatTextBlock(string statTitle, string statValue, long opps)
        {
            TextBlock statTextBlock = new TextBlock();
            statTextBlock.Inlines.Add(statTitle.ToRun(StatTitleFontOptions));
            statTextBlock.Inlines.Add(GetStatValueInline(statValue));

            if (opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && opps > 0)
            {
                statTextBlock.Inlines.Add(GetOppsInline(opps));
            }

            return statTextBlock.AlignLeftCenter();
        }

        protected TextBlock StatTextBlock(string title, StatValue statValue)
        {
            return StatTextBlock(title, statValue.ValueString, statValue.Opps);
        }

        /// <summary>
        /// The leading space keeps the value apart from a title run placed before it.
        /// </summary>
        protected Run GetStatValueInline(string statValue)
        {
            return (" " + statValue).ToRun(StatValueFontOptions);
        }

        protected Run GetOppsInline(long opps)
        {
            Run run = new Run();
            // With IsOpportunitiesInScopes, 40 becomes " (40)", otherwise " 40"; the null parts
            // add nothing to the string.
            run.Text = " " + (ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? "(" : null) + opps + (ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? ")" : null);
            run.Foreground = BrushCache.Default.GetBrush(ConfigDataViewGeneral.I.OppsForegroundBrush);
            run.FontSize = ConfigDataViewGeneral.I.OppsFontSize;
            run.FontFamily = FontProvider.Arial;
            return run;
        }

        protected TextBlock GetHeaderTextBlock(string title)
        {
            return title.ToUpper().ToTextBlock(HeaderFontOptions);
        }

        /// <summary>
        /// Unlike the hero row, null data returns with nothing added. When villain opportunities
        /// exist, titles and values fill columns 0 to 4 with the same slash formats.
        /// </summary>
        protected void AddNextVillActions(Grid grid, int row)
        {
            var d = Data.StatData.NextActionsStatDatas;
            if (d == null)
            {
                return;
            }

            if (d.HasOppsOnVillsAction())
            {
                grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);
                grid.AddChild(TitleTextBlock("FCR"), 1, row).WithMargin(16, 0, 0, 0);
                grid.AddChild(StatTextBlock(string.Format("{0}/{1}/{2}", d.VillFoldsValue.ValueString, d.VillCallsValue.ValueString, d.VillRaisesValue.ValueString), d.VillFoldsValue.Opps), 2, row);
                grid.AddChild(TitleTextBlock("BX"), 3, row).WithMargin(16, 0, 0, 0);
                grid.AddChild(StatTextBlock(string.Format("{0}/{1}", d.VillBetsValue.ValueString, d.VillChecksValue.ValueString), d.VillChecksValue.Opps), 4, row);
            }
        }

        protected void AddFrequency(Grid grid, int row)
        {
            grid.AddChild(TitleTextBlock("Frequency (per 10000 hands)"), 0, row);
            grid.AddChild(TitleTextBlock("Cases"), 1, row).WithMargin(16, 0, 0, 0);
            // Each rate is count × 10000 / hands for the current game type, rounded to two places;
            // for example, 30 cases over 6000 hands shows 50.
            grid.AddChild(StatTextBlock(Math.Round((Data.StatData.Cases * 10000.0) / Data.Psd.GetHandsCount(Data.GameTypeOption.Id), 2).ToString(CultureInfo.InvariantCulture), 0), 2, row);
            grid.AddChild(TitleTextBlock("Opportunities"), 3, row).WithMargin(16, 0, 0, 0);
            grid.AddChild(StatTextBlock(Math.Round((Data.StatData.Opportunities * 10000.0) / Data.Psd.GetHandsCount(Data.GameTypeOption.Id), 2).ToString(CultureInfo.InvariantCulture), 0), 4, row);
        }

        /// <summary>
        /// Sentence form of the same two rates, added to this panel as one TextBlock; nothing is
        /// returned.
        /// </summary>
        protected void AddFrequency()
        {
            this.AddChild(new TextBlock().WithInlines(
                GetStatValueInline(Math.Round((Data.StatData.Cases * 10000.0) / Data.Psd.GetHandsCount(Data.GameTypeOption.Id), 2).ToString(CultureInfo.InvariantCulture)),
                TitleInline(" cases and "),
                GetStatValueInline(Math.Round((Data.StatData.Opportunities * 10000.0) / Data.Psd.GetHandsCount(Data.GameTypeOption.Id), 2).ToString(CultureInfo.InvariantCulture)),
                TitleInline(" opportunities per 10000 hands")));
        }
        /// <summary>
        /// Puts a title at the given column and the rounded, sign-styled profit at the next column,
        /// then returns the value block so the caller can change it later.
        /// </summary>
        public TextBlock AddActionProfitDetail(string title, double actionProfit, Grid grid, int column, int row)
        {
            TextBlock detailTb;
            // Adds rows until the index exists; for example, with 2 rows and row 3, it adds 2
            // rows.
            if (grid.RowDefinitions.Count <= row)
            {
                grid.AddRows(row + 1 - grid.RowDefinitions.Count);
            }

            grid.AddChild(TitleTextBlock(title), column, row).WithMargin(column == 0 ? 0 : 16, 0, 0, 0);
            grid.AddChild(detailTb = new TextBlock()
                {
                    Text = actionProfit.Rounded(2).ToString(CultureInfo.InvariantCulture)
                }.WithFontOptions(actionProfit >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions), column + 1, row)
                .WithMargin(16, 0, 0, 0);
            return detailTb;
        }
    }
}
