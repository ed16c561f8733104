namespace ZenreVex.Common
{
    /// <summary>Told when a range edited in a RangeViewModel changes.</summary>
    public interface IRangeChangedObserver
    {
        void OnRangeChanged(Range range);
    }
}
