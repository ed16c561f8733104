/*
 * Gives each HhConverters value a display name and a Russian or English download link. The name
 * comes from a NameAttribute read through a cached attribute lookup. The links come from
 * ExternalUrlProvider for PlanetConverter and KingsConverter, and every other value gets one fixed
 * fallback link.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Providers;

namespace ZenreVex.Poker
{
    public static class HhConvertersExtensions
    {
        static readonly EnumAttributesCache<HhConverters, NameAttribute> NameCache = new EnumAttributesCache<HhConverters, NameAttribute>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Name(this HhConverters converter)
        {
            // With no NameAttribute on the member, the enum identifier itself is returned, so the
            // result is never null.
            return NameCache.GetValue(converter)?.Value ?? converter.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DownloadLinkRu(this HhConverters hhConverter)
        {
            if (hhConverter == HhConverters.PlanetConverter)
            {
                return ExternalUrlProvider.PlanetConverterUrlRu;
            }

            if (hhConverter == HhConverters.KingsConverter)
            {
                return ExternalUrlProvider.KingsConverterUrlRu;
            }

            // DownloadLinkEn repeats these two cases and the same fallback, so a converter given
            // its own link needs a branch in both methods.
            return "http://google.com";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DownloadLinkEn(this HhConverters hhConverter)
        {
            if (hhConverter == HhConverters.PlanetConverter)
            {
                return ExternalUrlProvider.PlanetConverterUrlEn;
            }

            if (hhConverter == HhConverters.KingsConverter)
            {
                return ExternalUrlProvider.KingsConverterUrlEn;
            }

            return "http://google.com";
        }
    }
}
