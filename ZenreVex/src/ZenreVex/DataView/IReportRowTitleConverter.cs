namespace ZenreVex.DataView
{
    /// <summary>The text a report shows for a row's key, for the keys that have no fitting ToString.</summary>
    public interface IReportRowTitleConverter
    {
        /// <summary>
        /// Tells whether Convert handles this key; other keys show their ToString.
        /// </summary>
        bool CanConvert(object rowTitle);

        string Convert(object rowTitle);
    }
}
