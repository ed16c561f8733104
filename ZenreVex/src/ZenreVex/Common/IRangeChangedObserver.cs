namespace ZenreVex.Common
{
    /// <summary>
    /// Is told when the user changed a range (RangeViewModel)
    /// </summary>
    public interface IRangeChangedObserver
    {
        /// <summary>
        /// Called after the user's change, with the range as it now stands.
        /// </summary>
        void OnRangeChanged(Range range);
    }
}
