using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PopupViewLogical
    {
        /// <summary>
        /// A popup for a player: one tab for each of its pages, named by the page's title and holding the page.
        /// </summary>
        public PopupViewLogical(Popup popup, StatisticsViewData data, StatisticsViewContext context)
        {
            Popup = popup;
            // A null popup, or one without pages, gets no tabs. Popup is set before this check
            // either way.
            if (popup?.StatPages == null)
                return;

            foreach (StatPage statPage in popup.StatPages)
            {
                // One tab per page, in page order, titled by the page.
                var tabItem = new TabItemLogical { Header = statPage.Title };
                tabItem.AddLogicalChild(new StatPageViewLogical(statPage, data, context));
                AddLogicalChild(tabItem);
            }
        }
    }
}
