/*
 * Converter that turns objects into titles by way of the base converter over the Poker config
 * resources.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PreflopActionFacingToTitleConverter : global::Common.ObjectToConfigResourceConverter<Properties.Poker>
    {
    }
}
