/*
 * Holds a filter cell's title and the callback that clears a ReportFilter's value, both supplied
 * at construction.
 */
using System;

using Common;

using JetBrains.Annotations;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Only to prevent code duplicaetion.
    /// </summary>
    public class ReportFilterCellViewModel : ObservableObject
    {
        private string m_Title;

        [PublicAPI]
        public string Title
        {
            get
            {
                return this.m_Title;
            }
            set
            {
                // The setter raises no change notification itself, so bindings are not told of
                // later changes.
                this.m_Title = value;
            }
        }

        [PublicAPI]
        public Action<ReportFilter> ClearValueAction;

        public ReportFilterCellViewModel(string title, Action<ReportFilter> clearValueAction)
        {
            Title = title;
            ClearValueAction = clearValueAction;
        }
    }
}
