/*
 * Supplies the root view for the notes icon: a 15-pixel-high NotesIconManualView with a minimum
 * width of 20. Its view model is built from the player in the statistics data, the game type
 * option and the view context.
 */
using System.Windows;

namespace ZenreVex.DataView
{
    public partial class NotesIconViewLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewData statisticsViewData;
        private readonly StatisticsViewContext context;

        #region Default Method Overrides (LifeCycle)

        public override FrameworkElement GetRootView() => this
                .SetProperties(new NotesIconManualView
                {
                    DataContext = new NotesIconManualViewModel(statisticsViewData.Psd.Player,
                        statisticsViewData.GameTypeOption, context),
                    Height = 15,
                    MinWidth = 20
                });

        /// <summary>
        /// Returns a short fixed tag in place of the default type name.
        /// </summary>
        public override string ToString() => "NI";

        #endregion
    }
}
