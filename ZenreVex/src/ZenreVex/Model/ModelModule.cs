/*
 * Loads the model data at startup and publishes every loaded object through Workflow
 * registrations. Initialize first registers protobuf metadata for two geometry types, then loads
 * all repositories, then registers a prepared PreflopChartsDetectionManager. Entity kinds load in
 * one of two ways. Tree-backed kinds get a root folder, sync managers and a repository built from
 * that tree. Flat kinds get a Repository read from a directory filtered by extension. Each load
 * also registers factories and reports object counts to the log and to telemetry, and the static
 * IsProtoMetadataLoaded flag keeps the metadata step to a single run.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Common;
using ClientServerCommon;
using Common.ObjectCopier;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Telemetry;

namespace ZenreVex.Model
{
    public class ModelModule
    {
        /// <summary>
        /// Guards LoadProtoMetadata so the RuntimeTypeModel additions happen once; it is public and
        /// writable, so any caller can read or change it.
        /// </summary>
        public static bool IsProtoMetadataLoaded = false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            // Metadata goes first so it is in place before LoadRepositories reads any file through
            // the proto-based loaders and copiers.
            ModelModule.LoadProtoMetadata();
            this.LoadRepositories();
            
            // Registered after every repository is in Workflow; the registered object is whatever
            // Prepare returns.
            Workflow.RegisterInstance<PreflopChartsDetectionManager>(
                new PreflopChartsDetectionManager().Prepare());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadRepositories()
        {
            // Each tree-backed kind registers its own tree, both sync managers, its repository and
            // a plain Factory<T>.
            LoadMultiEntitiesTree<Filter>();
            this.LoadMultiEntitiesTree<Badge>();
            this.LoadMultiEntitiesTree<ExpressionStat>();
            this.LoadMultiEntitiesTree<ZenreVex.RangeResearch.RangeReport>();
            // LoadMultiEntitiesTree<Filter> has already registered a plain Factory<Filter>, so
            // this dialog-capable factory is registered later under the same key and also under
            // its own type.
            var filtersFactory = new FactoryWithDialogs<Filter>(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<Filter>>(filtersFactory);
            Workflow.RegisterInstance<FactoryWithDialogs<Filter>>(filtersFactory);
            // The four-argument calls bind to the static overload with includeSubDirectories
            // false, so only the top-level directory is read.
            LoadMultiEntities<PopupProfile>(PathsProvider.GetRelativeDir<PopupProfile>(),
                PathsProvider.PopupProfileExtension, "PopupProfiles", false);
            LoadMultiEntities<HudProfile>(PathsProvider.GetRelativeDir<HudProfile>(),
                PathsProvider.HudProfileExtenion, "HudProfiles", false);
            // LoadMultiEntities has already registered generic dialog factories for these profile
            // types, and the specialised factories are registered after them under both keys.
            var popupProfileFactory = new PopupProfileFactory(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<PopupProfile>>(popupProfileFactory);
            Workflow.RegisterInstance<FactoryWithDialogs<PopupProfile>>(popupProfileFactory);
            var hudProfileFactory = new HudProfileFactory(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<HudProfile>>(hudProfileFactory);
            Workflow.RegisterInstance<FactoryWithDialogs<HudProfile>>(hudProfileFactory);
            LoadMultiEntities<FilterGroup>(PathsProvider.GetRelativeDir<FilterGroup>(),
                PathsProvider.FilterGroupsExtension, "FilterGroups", false);
            LoadMultiEntities<PlayerAlias>(PathsProvider.GetRelativeDir<PlayerAlias>(),
                PathsProvider.GetExtension<PlayerAlias>(), "PlayerAliases", false);
            // With three arguments these calls bind to the private instance overload, because it
            // needs no default parameter. That overload always includes subdirectories and
            // registers only a Factory<T> with a null copier.
            this.LoadMultiEntities<Template<FontOptions>>(PathsProvider.GetRelativeDir<Template<FontOptions>>(),
                PathsProvider.GetExtension<Template<FontOptions>>(), "TemplatedFonts");
            this.LoadMultiEntities<Template<CellBackground>>(PathsProvider.GetRelativeDir<Template<CellBackground>>(),
                PathsProvider.GetExtension<Template<CellBackground>>(), "TemplatedBackgrounds");
            this.LoadMultiEntities<Template<BorderOptions>>(PathsProvider.GetRelativeDir<Template<BorderOptions>>(),
                PathsProvider.GetExtension<Template<BorderOptions>>(), "TemplatedFonts");
            // Each id repository is filled by Load before registration, and the result is cast
            // back to its concrete type for the key.
            Workflow.RegisterInstance<FilterIdRepository>((new FilterIdRepository()).Load() as FilterIdRepository);
            Workflow.RegisterInstance<FilterGroupsIdRepository>((new FilterGroupsIdRepository()).Load() as FilterGroupsIdRepository);
            var quickNotesRepository = new QuickNotesRepository();
            quickNotesRepository.LoadAll();
            Workflow.RegisterInstance(quickNotesRepository);
            // Values yields pairs whose Value holds a QuickNotes list, and the metric sums their
            // counts; two entries with 3 and 5 notes report 8.
            Telemetric.Main.TrackMetric("Quick notes count", quickNotesRepository.Values.Sum(x => x.Value.QuickNotes.Count));
            // Proxy and profile providers come last, once every repository and factory above is
            // registered.
            Workflow.RegisterInstance<PopupProfileProxyProvider>(new PopupProfileProxyProvider());
            Workflow.RegisterInstance<HudProfileProxyProvider>(new HudProfileProxyProvider());
            Workflow.RegisterInstance<FilterCheckProxyProvider>(new FilterCheckProxyProvider());
            Workflow.RegisterInstance<FilterGroupProxyProvider>(new FilterGroupProxyProvider());
            Workflow.RegisterInstance<IProfileForGametypeProvider>(new ProfilesForGametypeProvider());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadProtoMetadata()
        {
            if (!IsProtoMetadataLoaded)
            {
                // Add(type, false) skips default member discovery, and Add("X", "Y") then gives
                // the named members sequential field numbers, so X is 1 and Y is 2. Reordering the
                // names changes the wire format of stored data.
                ProtoBuf.Meta.RuntimeTypeModel.Default
                    .Add(typeof (FloatBounds), false)
                    .Add("X", "Y");
                // Here X, Y, Width and Height become fields 1 to 4 in that order.
                ProtoBuf.Meta.RuntimeTypeModel.Default
                    .Add(typeof (FloatRectangle), false)
                    .Add("X", "Y", "Width", "Height");
                // Set only after both types are added, so an exception part way leaves the flag
                // false.
                IsProtoMetadataLoaded = true;
            }
        }

        /// <summary>
        /// Derives directory, extension and name from T, so callers only choose whether
        /// subdirectories are read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadMultiEntities<T>(bool includeSubDirectories = false) 
            where T : MultiEntity, new()
        {
            LoadMultiEntities<T>(PathsProvider.GetRelativeDir<T>(), PathsProvider.GetExtension<T>(),
                typeof (T).Name, includeSubDirectories);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadMultiEntitiesTree<T>() where T : MultiEntity
        {
            var stopwatch = Stopwatch.StartNew();
            var repositorySyncManager = new TreesSyncManager<T>();
            // The files sync manager must be registered before the tree is built, because the
            // TreeItemObserverProxy argument reads it back from Workflow.
            Workflow.RegisterInstance(new TreesFilesSyncManager<T>());
            Workflow.RegisterInstance(repositorySyncManager);
            var tree = new MultiEntityRootFolder<T>(PathsProvider.GetRelativeDir<T>(),
                new Common.UndoRedo.Zenmenia.UndoRedoManager(), 
                new TreeItemObserverProxy(repositorySyncManager, Workflow.Get<TreesFilesSyncManager<T>>()));
            // The tree joins the sync manager before LoadTree fills it.
            repositorySyncManager.Add(tree);
            TreeHelper.LoadTree(tree, LogSessions.Main);
            Workflow.RegisterInstance(tree);
            // The repository is built from the already-loaded tree, so this call must follow
            // LoadTree.
            var repository = RepositoryLoadHelper.LoadRepositoryFromRootFolder(tree);
            Workflow.RegisterInstance(repository);
            Workflow.RegisterInstance(new Factory<T>(new ObjectCopierProto(), GlobalConfig.AllowCreateBaseEntities));
            // Elapsed is read while the stopwatch is still running, so the logged time covers
            // everything up to this line.
            Logger.Main.LogMessage($"{repository.ListObjects.Count} {typeof (T).Name} loaded for {stopwatch.Elapsed}");
            stopwatch.Stop();
            Telemetric.Main.TrackMetric($"{typeof (T).Name}s total", repository.ListObjects.Count);
            // A custom entity is one that is neither base nor in a pack. With 10 objects, 3 base
            // and 2 in packs with no overlap, this reports 5.
            Telemetric.Main.TrackMetric($"Custom {typeof (T).Name}s count",
                repository.ListObjects.Count(x => !x.IsBase && x.PackId == null));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LoadMultiEntities<T>(string relPath, string extension, string name,
            bool includeSubDirectories = false)
            where T : MultiEntity, new()
        {
            // Flat loader; unlike the instance overload, it honours includeSubDirectories and
            // registers a dialog-capable factory.
            var _timer = Stopwatch.StartNew();
            // Both directories are plain string concatenations with Directories.Root, so relPath
            // and BinDirectory are appended exactly as given.
            var repository = new Repository<T>(new SaveLoadObjectProto(), Directories.Root + relPath,
                extension, Directories.Root + PathsProvider.BinDirectory).Load(includeSubDirectories, LogSessions.Main);
            Workflow.RegisterInstance(repository);
            _timer.Stop();
            Logger.Main.LogMessage($"{repository.ListObjects.Count} {typeof (T).Name} loaded for {_timer.Elapsed}.");
            // One factory object is registered under both keys, so a lookup through either key
            // returns the same instance.
            var factory = new FactoryWithDialogs<T>(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<T>>(factory);
            Workflow.RegisterInstance<FactoryWithDialogs<T>>(factory);
            Telemetric.Main.TrackMetric($"{typeof (T).Name}s total", repository.ListObjects.Count);
            Telemetric.Main.TrackMetric($"Custom {typeof (T).Name}s count",
                repository.ListObjects.Count(x => !x.IsBase && x.PackId == null));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadMultiEntities<T>(string relPath, string extension, string name)
            where T : MultiEntity, new()
        {
            var _timer = Stopwatch.StartNew();
            var repository = new Repository<T>(new SaveLoadObjectProto(), Directories.Root + relPath,
                extension, Directories.Root + PathsProvider.BinDirectory).Load(true, LogSessions.Main);
            Workflow.RegisterInstance(repository);
            // This factory gets a null copier, unlike the proto copier used by the other loaders.
            var factory = new Factory<T>(null, GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<T>>(factory);
            Logger.Main.LogMessage($"{repository.ListObjects.Count} of {typeof (T).Name} loaded for {_timer.Elapsed}");
            Telemetric.Main.TrackMetric($"{typeof (T).Name}s total", repository.ListObjects.Count);
        }

        /// <summary>
        /// Removes entities from the registered Repository&lt;T&gt; that are locked, flagged for
        /// removal and whose pack is not purchased. It needs that repository to be loaded first,
        /// and it logs one line per removed entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveHighlyLockedMultiEntities<T>() 
            where T : MultiEntity
        {
            var removedMultiEntities =
                Workflow.Get<Repository<T>>().RemoveObjects(x => x.IsLocked && x.ShouldBeRemovedIfNotPurchased && !LicenseProvider.IsPackPurchased(x.PackId));

            foreach (var removedMultiEntity in removedMultiEntities)
                LogSessions.Main.LogMessage(
                    $"{typeof (T).Name} {removedMultiEntity.Name} removed because {removedMultiEntity.PackId} not purchased and author locked it to the highest level");
        }
    }
}
