using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>A report row key that carries the currency its amounts are shown in (a buy-in, a tournament type).</summary>
    public interface IHasCurrency
    {
        /// <summary>
        /// The row key's amounts are in this currency and are shown in it.
        /// </summary>
        Currencies Currency { get; }
    }
}
