/*
 * Holds the auto-import settings as one lazily loaded shared instance: folders watched for hand
 * histories, an archive location, and an optional side tracker database connection. Default builds
 * a fresh instance whose folder list keeps only the candidate paths that exist on disk. Save
 * prunes the folder list and then hands off to the base save. SideTrackerService stays null until
 * ResetSideTrackerService assigns a Lazy, which reads SideServerConnection and SideDatabaseName
 * only when its Value is first read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using Newtonsoft.Json;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [Config, ViewModel(typeof(ConfigAutoImportViewModel))]
    [ProtoContract]
    public class ConfigAutoImport : SingleFileObject<ConfigAutoImport>, IHasDefault<ConfigAutoImport>
    {
        static ConfigAutoImport sI;

        /// <summary>
        /// The first read loads the stored settings, and later reads return that same cached
        /// instance.
        /// </summary>
        public static ConfigAutoImport I => sI ?? (sI = new ConfigAutoImport().Load());

        [ProtoMember(1)]
        public List<string> AutoImportFolders = new List<string>();
        [ProtoMember(2)]
        public string ArchiveDirectory;
        /// <summary>
        /// IsRequired makes protobuf-net write this flag even when it is false, the default value.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public bool EnableArchive;
        [ProtoMember(4)]
        public bool EnableImportFromSideTracker;
        [ProtoMember(5)]
        public string SideDatabaseName;
        [ProtoMember(6)]
        public ServerConnection SideServerConnection;

        /// <summary>
        /// Excluded from comparison and from JSON, and it has no ProtoMember, so it is rebuilt at
        /// runtime rather than stored.
        /// </summary>
        [CompareIgnore]
        [JsonIgnore]
        public System.Lazy<ISideTrackerService> SideTrackerService;
        [JsonIgnore]
        public int MonitorNewHandsIntervalMs = 1000;
        /// <summary>
        /// 600000 ms is ten minutes, the same as the player save interval below.
        /// </summary>
        [JsonIgnore]
        public int ArchiveHandsIntervalMs = 600000;
        [JsonIgnore]
        public int SavePlayersIntervalMs = 600000;
        [JsonIgnore]
        public int FreshHandsPeriodMin = 60;
        [JsonIgnore]
        public int DirectoryCreationMonitorIntervalSec = 10;

        public ConfigAutoImport Default()
        {
            ConfigAutoImport instance = new ConfigAutoImport();
            instance.ArchiveDirectory = DirectoryHelper.GetRootDir() + @"MyHandsArchive_TELVAREL";
            // Where(Directory.Exists) drops every candidate folder missing on this machine, so the
            // default list can be empty.
            instance.AutoImportFolders = new List<string>
            {
                DirectoryHelper.AppDataLocal + @"\PokerStars\HandHistory",
                DirectoryHelper.GetRootDir() + @"Programs\PartyGaming\PartyPoker\HandHistory",
                DirectoryHelper.AppDataRoaming + @"\PacificPoker\HandHistory",
                DirectoryHelper.Documents + @"\HandHistory",
                DirectoryHelper.Documents + @"\Winamax Poker\accounts",
                DirectoryHelper.ProgramFilesX86 + @"\AmericasCardroom\profiles",
                DirectoryHelper.User + @"\P5JavaClientSettings\handhistory"
            }.Where(Directory.Exists).ToList();

            return instance;
        }
        public override bool Save()
        {
            // A null list makes the comparison false, so pruning is skipped and the base save
            // still runs.
            if (AutoImportFolders?.Count > 0)
            {
                DirectoryHelper.RemoveSubfolders(AutoImportFolders);
                if (EnableArchive)
                {
                    // With archiving on, the archive directory is taken out of the watched folders
                    // so it is not scanned as an import source.
                    AutoImportFolders.RemoveIfExists(ArchiveDirectory);
                }
            }
            return base.Save();
        }

        public void ResetSideTrackerService()
        {
            SideTrackerService = new System.Lazy<ISideTrackerService>(GetSideTrackerService);
        }

        ISideTrackerService GetSideTrackerService()
        {
            return SideTrackersHelper.GetSideTrackerService(SideServerConnection, SideDatabaseName);
        }
    }
}
