/*
 * Maps model types to the file extension and the directory that their saved files use, with
 * directories kept relative to Directories.Root. The static constructor fills both maps before any
 * member is used, and AddExtension and SetRelativeDirectory can add or replace entries later
 * through AddOrSet. The lookup methods read these shared static dictionaries, so a change made by
 * one caller is seen by every other caller.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.Model
{
    public class PathsProvider
    {
        /// <summary>
        /// The profile and filter group extensions are kept as fields so the extensions map below
        /// can reuse the same strings.
        /// </summary>
        public static string PopupProfileExtension;
        public static string HudProfileExtenion;
        public static string FilterGroupsExtension;
        /// <summary>
        /// This path is relative and starts with a backslash, so it is meant to be appended to a
        /// root path.
        /// </summary>
        public static string FiltersDir;

        public static string BinDirectory;
        /// <summary>
        /// Unlike BinDirectory, this path already includes Directories.Root, so it is absolute once
        /// the constructor runs.
        /// </summary>
        public static string MarkedHandsDir;

        private static Dictionary<Type, string> extensions;
        public static Dictionary<Type, string> RelativeDirectories;

        #region Extensions
        /// <summary>
        /// Adds "l" to the registered extension, so Filter gives ".filter2l"; an unregistered type
        /// throws, as in GetExtension.
        /// </summary>
        public static string GetExtensionLocked<T>()
        {
            return GetExtension<T>() + "l";
        }
        public static void AddExtension<T>(string extension)
        {
            extensions.AddOrSet(typeof(T), extension);
        }

        public static void SetRelativeDirectory<T>(string dir)
        {
            RelativeDirectories.AddOrSet(typeof(T), dir);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type that was never registered.
        /// </summary>
        public static string GetExtension<T>()
        {
            return extensions[typeof(T)];
        }
        #endregion

        /// <summary>
        /// The string fields must be assigned before the dictionary initializers run, because the
        /// initializers read HudProfileExtenion, PopupProfileExtension, FilterGroupsExtension and
        /// FiltersDir.
        /// </summary>
        static PathsProvider()
        {
            PopupProfileExtension = ".profile";
            HudProfileExtenion = ".hprofile";
            FilterGroupsExtension = ".fgroup2";
            FiltersDir = "\\Config\\Filters";

            BinDirectory = "\\Config\\Deleted";
            MarkedHandsDir = Directories.Root + "\\MarkedHands";

            extensions = new Dictionary<Type, string>
            {
                {typeof(Filter), ".filter2"},
                {typeof(HudProfile), PathsProvider.HudProfileExtenion},
                {typeof(PopupProfile), PathsProvider.PopupProfileExtension},
                {typeof(FilterGroup), PathsProvider.FilterGroupsExtension},
                {typeof(Template<FontOptions>), ".tfont" },
                {typeof(Template<CellBackground>), ".tbckd" },
                {typeof(Template<BorderOptions>), ".tborder" },
                {typeof(DataModel.PlayerNotes), ".h2nnote2"},
                {typeof(QuickNote), ".qn" },
                {typeof(PlayerColorMarker), ".cm" }, 
                {typeof(Badge), ".badge" },
                {typeof(ExpressionStat), ".exst" },
                { typeof(RangeResearch.RangeReport), ".repinfo" },
                { typeof(PlayerAlias), ".alias" },
            };

            RelativeDirectories = new Dictionary<Type, string>
            {
                { typeof(Filter), FiltersDir},
                { typeof(FilterGroup), "\\Config\\FilterGroups"},
                { typeof(PopupProfile), "\\Config\\Popup profiles"},
                { typeof(HudProfile), "\\Config\\Hud profiles"},
                { typeof(Template<FontOptions>), "\\Config\\Templates\\Fonts"},
                { typeof(Template<CellBackground>), "\\Config\\Templates\\Backgrounds"},
                { typeof(Template<BorderOptions>), "\\Config\\Templates\\Borders"},
                { typeof(DataModel.PlayerNotes), "\\Notes"},
                { typeof(QuickNote), "\\Config\\QuickNotes"},
                { typeof(PlayerColorMarker), "\\Notes\\ColorMarkers"},
                { typeof(Badge), "\\Config\\Badges"},
                { typeof(ExpressionStat), "\\Config\\ExpressionStats"},
                { typeof(RangeResearch.RangeReport), "\\Config\\RangeReports"},
                { typeof(PlayerAlias), "\\Config\\Aliases"},
            };
        }

        public static string GetRelativeDir<T>()
        {
            return RelativeDirectories[typeof(T)];
        }

        /// <summary>
        /// The root is joined by plain concatenation, so Filter gives Directories.Root +
        /// "\Config\Filters"; this works because every relative entry begins with a backslash.
        /// </summary>
        public static string GetAbsoluteDir<T>()
        {
            return Directories.Root + RelativeDirectories[typeof(T)];
        }
    }
}
