using System.Reflection;
using ClientServerCommon;

namespace ZenreVex.Common.Providers
{
    /// <summary>
    /// Download pages of the side software and hand-history converters the program works with
    /// (SideSoftwareExtensions.DownloadUrlEn/Ru, HhConvertersExtensions.DownloadLinkEn/Ru).
    /// The product's server sends them with its answers; until a link is set it is the fallback
    /// page the callers give for software they have no link for.
    /// </summary>
    public static class ExternalUrlProvider
    {
        /// <summary>
        /// Every link starts as this page, so a caller never gets null before the server answers.
        /// </summary>
        const string Fallback = "http://google.com";

        public static string StarsHelperUrlEn { get; set; } = Fallback;
        public static string StarsHelperUrlRu { get; set; } = Fallback;
        public static string SessionLordUrl { get; set; } = Fallback;
        public static string IPokerToolsEn { get; set; } = Fallback;
        public static string IPokerToolsRu { get; set; } = Fallback;
        public static string MPNToolsUrlEn { get; set; } = Fallback;
        public static string MPNToolsUrlRu { get; set; } = Fallback;
        public static string WPNToolsUrlEn { get; set; } = Fallback;
        public static string WPNToolsUrlRu { get; set; } = Fallback;
        public static string StarsCaptionUrlEn { get; set; } = Fallback;
        public static string StarsCaptionUrlRu { get; set; } = Fallback;
        public static string PartyCaptionUrlEn { get; set; } = Fallback;
        public static string PartyCaptionUrlRu { get; set; } = Fallback;
        public static string PacificCaptionUrlEn { get; set; } = Fallback;
        public static string PacificCaptionUrlRu { get; set; } = Fallback;
        public static string TableOptimizerUrl { get; set; } = Fallback;
        public static string PlanetConverterUrlEn { get; set; } = Fallback;
        public static string PlanetConverterUrlRu { get; set; } = Fallback;
        public static string KingsConverterUrlEn { get; set; } = Fallback;
        public static string KingsConverterUrlRu { get; set; } = Fallback;

        /// <summary>Takes the links the server sent with the version answer; a link it did not send stays as it was.</summary>
        public static void ReadLinksFromVersionInfo(VersionInfo versionInfo)
        {
            // With no answer or no links, every link keeps its current value.
            if (versionInfo?.Links == null)
                return;

            // The server's keys are matched against these property names, so renaming a property
            // stops its link from being read. Every public static property here must be a settable
            // string.
            foreach (var property in typeof(ExternalUrlProvider).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                // An empty or blank link is ignored, so a link once set is never cleared back.
                if (versionInfo.Links.TryGetValue(property.Name, out var link) && !string.IsNullOrWhiteSpace(link))
                    property.SetValue(null, link);
            }
        }
    }
}
