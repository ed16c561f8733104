/*
 * Describes one grid line for GraphGrid: its fractional position, optional title and styling
 * flags.
 */
namespace ZenreVex.DataView
{
    public class GraphGridLineData
    {
        #region Fields

        public double Offset;
        public string Title;

        public bool IsHighlightedAxe;
        public bool IsMainAxe;
        public bool IsTitleHighlighed;

        #endregion
    }
}
