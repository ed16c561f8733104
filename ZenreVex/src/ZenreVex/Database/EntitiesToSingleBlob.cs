using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ProtoBuf;

namespace ZenreVex.Database
{
    /// <summary>
    /// Entities kept in memory by their id and saved together as one blob of the database (large_objects,
    /// under the entity type's name): loaded once, saved when changed.
    /// </summary>
    public abstract class EntitiesToSingleBlob<TEntity, TKey> where TEntity : class, IHasId<TKey>
    {
        private readonly Dictionary<TKey, TEntity> entities = new Dictionary<TKey, TEntity>();
        private readonly object entitiesLock = new object();
        /// <summary>
        /// 1 while Load runs. It is an int so it can be read and written through Volatile.
        /// </summary>
        private int isLoading;

        /// <summary>
        /// Set once a Load completes. A Load that throws leaves it unset, so waiters keep waiting.
        /// </summary>
        protected readonly ManualResetEvent LoadedManualResetEvent = new ManualResetEvent(false);

        /// <summary>True when an entity has changed since the last save.</summary>
        protected bool RequiresSave { get; set; }

        protected virtual string BlobName => typeof(TEntity).Name;

        public bool IsLoading => Volatile.Read(ref isLoading) == 1;

        public virtual void Load()
        {
            Volatile.Write(ref isLoading, 1);
            try
            {
                // With no stored blob, the set is empty.
                var loaded = LargeObjectsTableHelper.LoadObject<EntitiesBlob>(BlobName)?.Entities ?? new List<TEntity>();
                lock (entitiesLock)
                {
                    entities.Clear();
                    foreach (var entity in loaded)
                        entities[entity.Id] = entity;
                    RequiresSave = false;
                }
            }
            finally
            {
                Volatile.Write(ref isLoading, 0);
            }
            LoadedManualResetEvent.Set();
        }

        public void WaitUntilLoaded()
        {
            LoadedManualResetEvent.WaitOne();
        }

        /// <summary>
        /// Blocks a pool thread until the data is loaded.
        /// </summary>
        public Task WaitUntilLoadedAsync()
        {
            return Task.Run(() => WaitUntilLoaded());
        }

        /// <summary>The entity of the id; null when there is none.</summary>
        public TEntity Get(TKey id)
        {
            lock (entitiesLock)
                return entities.TryGetValue(id, out var entity) ? entity : null;
        }

        public void AddOrUpdate(TEntity entity)
        {
            lock (entitiesLock)
            {
                // Replaces any entity with the same id.
                entities[entity.Id] = entity;
                RequiresSave = true;
            }
        }

        /// <summary>Saves the entities when one has changed since the last save.</summary>
        public void Save()
        {
            List<TEntity> toSave;
            lock (entitiesLock)
            {
                if (!RequiresSave)
                    return;
                // The snapshot is taken under the lock so the write runs without holding it. A
                // change made during the write sets RequiresSave again and is saved next time.
                toSave = entities.Values.ToList();
                RequiresSave = false;
            }
            LargeObjectsTableHelper.SaveObject(BlobName, new EntitiesBlob { Entities = toSave });
        }

        /// <summary>Saves the entities changed since the last save (the save timer's callback).</summary>
        protected void ClearAndSave()
        {
            Save();
        }

        /// <summary>
        /// The blob's protobuf layout: the entity list as field 1.
        /// </summary>
        [ProtoContract]
        internal class EntitiesBlob
        {
            [ProtoMember(1)]
            public List<TEntity> Entities;
        }
    }
}
