using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>Where on the stat page a new stats table is put and how many columns and rows it has.</summary>
    public class CreateTableCommandParameter
    {
        public Point Point { get; }

        public TableSize TableSize { get; }

        /// <summary>
        /// x and y place the table on the page; columns and rows are not checked here.
        /// </summary>
        public CreateTableCommandParameter(double x, double y, int columns, int rows)
        {
            Point = new Point(x, y);
            TableSize = new TableSize(columns, rows);
        }
    }
}
