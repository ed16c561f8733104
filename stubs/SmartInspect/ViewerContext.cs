// Stand-in for the viewer contexts of Gurock.SmartInspect: text built up for LogCustomContext.
using System;
using System.Text;

namespace Gurock.SmartInspect
{
    public abstract class ViewerContext : IDisposable
    {
        protected readonly StringBuilder Data = new StringBuilder();

        public string ViewerData => Data.ToString();

        public void Dispose()
        {
        }
    }

    public class DataViewerContext : ViewerContext
    {
        public void AppendText(string text) => Data.Append(text);

        public void AppendLine(string line) => Data.AppendLine(line);
    }

    public class ListViewerContext : ViewerContext
    {
        public void AppendLine(string line) => Data.AppendLine(line);
    }

    public class ValueListViewerContext : ListViewerContext
    {
        public void AppendKeyValue(string key, object value) => Data.AppendLine(key + "=" + value);
    }

    public class InspectorViewerContext : ValueListViewerContext
    {
        public void StartGroup(string group) => Data.AppendLine("[" + group + "]");
    }
}
