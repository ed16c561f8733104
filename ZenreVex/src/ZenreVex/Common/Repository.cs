using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.Model;
using static Common.Workflow;

namespace ZenreVex.Common
{
    /// <summary>
    /// The filters, stat pages, HUD and popup profiles... of one type: held in memory, each saved in its own file
    /// of the repository's folder (locked pack entities encrypted); a deleted entity goes to the bin folder,
    /// from where it can be restored
    /// </summary>
    public class Repository<T> where T : MultiEntity
    {
        private readonly ISaveLoadObjectService _saveLoadService;
        private readonly string _directory;
        private readonly string _extension;
        private readonly string _binDirectory;
        private readonly object _lock = new object();
        /// <summary>
        /// Maps each id to the file it was last loaded from or saved to, used to delete the old
        /// file after a rename and to find the file on removal. It is guarded by _lock like the
        /// list.
        /// </summary>
        private readonly Dictionary<int, string> _filePaths = new Dictionary<int, string>();

        public Repository(ISaveLoadObjectService saveLoadService, string directory, string extension, string binDirectory)
        {
            _saveLoadService = saveLoadService;
            _directory = directory;
            _extension = extension;
            _binDirectory = binDirectory;
        }

        /// <summary>
        /// The repository of T's own folder (under the settings' root), loaded from it
        /// </summary>
        public Repository()
            : this(new SaveLoadObjectProto(), Directories.Root + PathsProvider.GetRelativeDir<T>(), PathsProvider.GetExtension<T>(),
                Directories.Root + PathsProvider.BinDirectory)
        {
            // Loads on construction; the other constructor leaves the repository empty until Load
            // is called.
            Load();
        }

        /// <summary>
        /// This list is not locked; enumerate ListObjectsThreadSafe when other threads may change
        /// it.
        /// </summary>
        public List<T> ListObjects { get; } = new List<T>();

        /// <summary>
        /// A copy of the list, safe to enumerate while other threads add or remove entities
        /// </summary>
        public List<T> ListObjectsThreadSafe
        {
            get
            {
                lock (_lock)
                    return ListObjects.ToList();
            }
        }

        /// <summary>
        /// Loads the entities of the folder's files (and of its subfolders' when asked); a file that fails to load is logged and skipped
        /// </summary>
        public Repository<T> Load(bool includeSubDirectories = false, Session log = null)
        {
            // Created first, so GetFiles does not throw on a missing folder.
            DirectoryHelper.CreateIfNotExists(_directory);
            var searchOption = includeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            // Takes plain and locked files both; Union drops a path that both searches return.
            var files = Directory.GetFiles(_directory, "*" + _extension, searchOption)
                .Union(Directory.GetFiles(_directory, "*" + PathsProvider.GetExtensionLocked<T>(), searchOption));

            foreach (var file in files)
            {
                try
                {
                    // Chosen by the ending: a file not ending in _extension is read as locked.
                    var entity = file.EndsWith(_extension, StringComparison.OrdinalIgnoreCase)
                        ? _saveLoadService.LoadObject<T>(file)
                        : LockedObjectHelper.LoadLockedEntity<T>(file);
                    if (entity == null)
                        continue;

                    entity.PathDirectory = Path.GetDirectoryName(file);
                    // With a duplicate id, the first entity found and its path are kept; the later
                    // file is not tracked.
                    if (AddObjectIfNotExists(entity))
                        lock (_lock)
                            _filePaths[entity.Id] = file;
                }
                catch (Exception e)
                {
                    // With no log, a failure is skipped silently.
                    log?.LogException($"Can't load {typeof(T).Name} from {file}", e);
                }
            }

            return this;
        }

        /// <summary>
        /// There is no id check here, so a duplicate id can be added, unlike AddObjectIfNotExists.
        /// </summary>
        public void AddObject(T obj)
        {
            lock (_lock)
                ListObjects.Add(obj);
        }

        /// <returns>false when an entity with its id is already there</returns>
        public bool AddObjectIfNotExists(T obj)
        {
            lock (_lock)
            {
                if (ListObjects.Any(x => x.Id == obj.Id))
                    return false;
                ListObjects.Add(obj);
                return true;
            }
        }

        public bool Contains(int id)
        {
            return GetById(id) != null;
        }

        public T GetById(int id)
        {
            lock (_lock)
                return ListObjects.FirstOrDefault(x => x.Id == id);
        }

        public T GetByIdOrThrow(int id)
        {
            return GetById(id) ?? throw new KeyNotFoundException($"{typeof(T).Name} with id {id} not found");
        }

        public T GetByName(string name)
        {
            // Names are compared exactly and case-sensitively; the first match wins.
            lock (_lock)
                return ListObjects.FirstOrDefault(x => x.Name == name);
        }

        public T FindOrThrow(string name)
        {
            return GetByName(name) ?? throw new KeyNotFoundException($"{typeof(T).Name} \"{name}\" not found");
        }

        /// <summary>
        /// Writes the entity to its file (replacing the file it had under an older name) and tells the editors
        /// </summary>
        public void SaveObject(T obj)
        {
            // Id 0 means new: the entity gets a fresh id before it is listed and tracked.
            if (obj.Id == 0)
                obj.Id = IdHelper.GenerateUniqueId();
            // If another instance with the same id is listed, that one stays; this one is still
            // written.
            AddObjectIfNotExists(obj);
            // The entity keeps its own folder (a subfolder when loaded from one); otherwise it
            // goes in the repository's folder.
            var directory = obj.PathDirectory ?? _directory;
            DirectoryHelper.CreateIfNotExists(directory);

            string path;
            if (obj.IsLocked)
            {
                path = LockedObjectHelper.SaveLockedEntity(obj, directory);
            }
            else
            {
                path = Path.Combine(directory, obj.GetFileName());
                _saveLoadService.SaveObject(path, obj);
            }

            string oldPath;
            lock (_lock)
            {
                // A different path means the file name changed. The old file is deleted so two
                // files do not hold the same id, with case ignored as in Windows paths.
                if (_filePaths.TryGetValue(obj.Id, out oldPath) && !string.Equals(oldPath, path, StringComparison.OrdinalIgnoreCase) && File.Exists(oldPath))
                    File.Delete(oldPath);
                _filePaths[obj.Id] = path;
            }

            // Published only after the file is written.
            EventAggregator.GetEvent<MultiEntitySaved<T>>().Publish(obj);
        }

        /// <summary>
        /// Takes the entities out of the repository (their files stay)
        /// </summary>
        public List<T> RemoveObjects(Func<T, bool> predicate)
        {
            lock (_lock)
            {
                // Listed first, so the predicate runs once per entity and RemoveAll does not
                // change the list being read.
                var removed = ListObjects.Where(predicate).ToList();
                ListObjects.RemoveAll(removed.Contains);
                return removed;
            }
        }

        /// <summary>
        /// Takes the entity out and deletes its file
        /// </summary>
        /// <returns>false when it was not in the repository</returns>
        public bool RemoveAndDeleteObject(T obj)
        {
            // If the entity is not in the list, nothing is deleted and no event is raised.
            var path = Remove(obj);
            if (path == null)
                return false;

            if (File.Exists(path))
                File.Delete(path);
            EventAggregator.GetEvent<MultiEntityDeleted<T>>().Publish(obj);
            return true;
        }

        /// <summary>
        /// Takes the entity out and moves its file to the bin folder
        /// </summary>
        public void DeleteToBin(T obj)
        {
            var path = Remove(obj);
            if (path == null)
                return;

            if (File.Exists(path))
            {
                DirectoryHelper.CreateIfNotExists(_binDirectory);
                var binPath = Path.Combine(_binDirectory, Path.GetFileName(path));
                // A bin file with the same name is replaced, so the bin holds one copy per file
                // name.
                if (File.Exists(binPath))
                    File.Delete(binPath);
                File.Move(path, binPath);
            }
            EventAggregator.GetEvent<MultiEntityDeleted<T>>().Publish(obj);
        }

        /// <summary>
        /// Puts a deleted entity back, with its file, and drops its copy from the bin
        /// </summary>
        public void RestoreFromBin(T obj)
        {
            // SaveObject writes the live file before the bin copy is deleted, so one of the two
            // always exists.
            var binPath = Path.Combine(_binDirectory, obj.GetFileName());
            SaveObject(obj);
            if (File.Exists(binPath))
                File.Delete(binPath);
        }

        /// <summary>
        /// The source takes the target's place: the target's id (what refers to it now finds the source), folder and file;
        /// the source's own file and the target go
        /// </summary>
        public void Overwrite(T source, T target)
        {
            // The source's own file is deleted first, because its name may differ from the
            // target's.
            var sourcePath = Remove(source);
            if (sourcePath != null && File.Exists(sourcePath))
                File.Delete(sourcePath);

            var targetPath = Remove(target);
            // The source takes the target's id and folder and its tracked path. SaveObject then
            // deletes the target's file when the new name differs.
            source.Id = target.Id;
            source.PathDirectory = target.PathDirectory;
            if (targetPath != null)
                lock (_lock)
                    _filePaths[source.Id] = targetPath;

            SaveObject(source);
        }

        private string Remove(T obj)
        {
            lock (_lock)
            {
                // Removes by List.Remove's equality on the instance given, not by id.
                if (!ListObjects.Remove(obj))
                    return null;

                string path;
                if (!_filePaths.TryGetValue(obj.Id, out path))
                    path = Path.Combine(obj.PathDirectory ?? _directory, obj.GetFileName());
                _filePaths.Remove(obj.Id);
                return path;
            }
        }
    }
}
