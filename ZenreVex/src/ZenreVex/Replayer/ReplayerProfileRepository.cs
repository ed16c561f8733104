using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Newtonsoft.Json;
using ZenreVex.Common;

namespace ZenreVex.Replayer
{
    /// <summary>The replayer's themes: each a folder under ReplayerPathProvider.ThemesDir (named by its root dir, "\Nova [PS]")
    /// holding its profile (ReplayerProfile.cg, the profile's fields as JSON) beside its pictures; read once each.</summary>
    public static class ReplayerProfileRepository
    {
        /// <summary>
        /// Keyed by root dir, with its leading backslash. A profile is read once and then kept for
        /// the process. A theme found without one is not kept, so it is looked for again on each
        /// call.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ReplayerProfile> Profiles = new ConcurrentDictionary<string, ReplayerProfile>();

        /// <summary>The theme's profile; the built-in default for its own root dir when its folder holds none; null for another theme with none.</summary>
        public static ReplayerProfile GetReplayerProfile(string rootDir)
        {
            if (rootDir == null)
                return null;

            if (Profiles.TryGetValue(rootDir, out var cached))
                return cached;

            ReplayerProfile profile = null;
            // Plain concatenation, so rootDir must begin with a backslash, e.g. "\Nova [PS]".
            string path = ReplayerPathProvider.ThemesDir + rootDir + ReplayerPathProvider.ReplayerProfileRelativePath;
            try
            {
                if (File.Exists(path))
                {
                    profile = JsonConvert.DeserializeObject<ReplayerProfile>(File.ReadAllText(path));
                    if (profile != null)
                        profile.RootDir = rootDir;
                }
            }
            catch (JsonException e)
            {
                LogSessions.Main.LogException("Can't read the replayer profile " + path, e);
            }

            if (profile == null && rootDir == ReplayerProfile.Default.RootDir)
                profile = ReplayerProfile.Default;

            // Two threads may read the same file at once; the last one's profile is kept.
            if (profile != null)
                Profiles[rootDir] = profile;
            return profile;
        }

        /// <summary>The profiles to choose from (the replayer's profile switch): the built-in default's, then each theme's
        /// folder that holds one.</summary>
        public static List<ReplayerProfile> GetReplayerProfiles()
        {
            var rootDirs = Directory.Exists(ReplayerPathProvider.ThemesDir)
                ? Directory.GetDirectories(ReplayerPathProvider.ThemesDir).Select(x => @"\" + Path.GetFileName(x))
                : Enumerable.Empty<string>();
            // The default's root dir comes first. Distinct keeps a theme folder of the same name
            // from being listed twice.
            return new[] { ReplayerProfile.Default.RootDir }.Concat(rootDirs).Distinct()
                .Select(GetReplayerProfile).Where(x => x != null).ToList();
        }
    }
}
