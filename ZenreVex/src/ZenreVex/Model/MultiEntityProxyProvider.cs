/*
 * Lazily builds one proxy per entity id and caches it wrapped in an ObjectReference. Holders of a
 * reference keep seeing updates because a MultiEntitySaved event replaces the wrapped Value in
 * place. Access to Proxies inside this class happens under LockObject.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using Common;

namespace ZenreVex.Model
{
    public class MultiEntityProxyProvider<T, TProxy>
        where T : MultiEntity where TProxy : class
    {
        protected readonly IConverter<T, TProxy> Converter;
        public Dictionary<int, ObjectReference<TProxy>> Proxies;
        protected readonly object LockObject;

        public MultiEntityProxyProvider(IConverter<T, TProxy> converter)
        {
            this.Proxies = new Dictionary<int, ObjectReference<TProxy>>();
            this.LockObject = new object();
            this.Converter = converter;
            // A save refreshes only ids already cached; uncached ids are converted fresh on first
            // request.
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Subscribe(new System.Action<T>(this.UpdateProxy));
        }

        private void UpdateProxy(T entity)
        {
            lock (this.LockObject)
            {
                ObjectReference<TProxy> objectReference;
                if (this.Proxies.TryGetValue(entity.Id, out objectReference))
                    objectReference.Value = this.Converter.Convert(entity);
            }
        }

        public TProxy GetProxy(int entityId)
        {
            ObjectReference<TProxy> proxyReference = this.GetProxyReference(entityId);
            // The class constraint makes default null, so an id with no entity yields null.
            return proxyReference == null ? default (TProxy) : proxyReference.Value;
        }

        public ObjectReference<TProxy> GetProxyReference(int entityId)
        {
            lock (this.LockObject)
            {
                ObjectReference<TProxy> objectReference;
                if (this.Proxies.TryGetValue(entityId, out objectReference))
                    return objectReference;
                // Ids with no entity are not cached, so later calls repeat the lookup.
                T entity = entityId.GetEntity<T>();
                if (entity == null)
                    return null;
                objectReference = new ObjectReference<TProxy>(this.Converter.Convert(entity));
                // Add cannot hit a duplicate key because the miss check and the insert share one
                // lock.
                this.Proxies.Add(entityId, objectReference);
                return objectReference;
            }
        }

        /// <summary>
        /// References handed out earlier keep their last value and no longer receive save updates
        /// once removed here.
        /// </summary>
        public void Clear()
        {
            lock (this.LockObject)
                this.Proxies.Clear();
        }
    }
}
