using Common;
using Common.ObjectCopier;
using static Common.Workflow;

namespace ZenreVex.Common
{
    /// <summary>
    /// Creates and clones the entities of one type: a new id, the name given, added to the repository and saved
    /// </summary>
    public class Factory<T> where T : MultiEntity
    {
        private readonly IObjectCopier _objectCopier;

        /// <param name="objectCopier">copies the entity being cloned; protobuf copies when null</param>
        /// <param name="toCreateBaseObject">the entities made are base ones (shipped with the program), not the user's</param>
        public Factory(IObjectCopier objectCopier, bool toCreateBaseObject)
        {
            _objectCopier = objectCopier ?? new ObjectCopierProto();
            ToCreateBaseObject = toCreateBaseObject;
        }

        public bool ToCreateBaseObject { get; }

        protected Repository<T> Repository => Workflow.Get<Repository<T>>();

        public T CreateObject(string name = "new name")
        {
            return CreateObject(System.Activator.CreateInstance<T>(), name);
        }

        /// <summary>
        /// Adds the entity made elsewhere: a new id when it has none, the name given when one is given
        /// </summary>
        public virtual T CreateObject(T obj, string name = null)
        {
            // Id 0 means the entity has no id yet. An id it already has is kept.
            if (obj.Id == 0)
                obj.Id = IdHelper.GenerateUniqueId();
            if (name != null)
                obj.Name = name;
            // The factory's flag always overrides whatever IsBase the entity came with.
            obj.IsBase = ToCreateBaseObject;

            // Added only when absent but always saved, so an entity already in the repository is
            // saved again.
            Repository.AddObjectIfNotExists(obj);
            Repository.SaveObject(obj);
            // Subscribers hear of the entity only after it is in the repository and saved.
            EventAggregator.GetEvent<MultiEntityCreated<T>>().Publish(obj);
            return obj;
        }

        public T CloneObject(T obj2clone)
        {
            return CloneObject(obj2clone.CreateCloneName(), obj2clone);
        }

        public virtual T CloneObject(string newName, T obj2clone, bool toSave = true)
        {
            var clone = _objectCopier.Clone(obj2clone);
            // A clone always gets a fresh id, so it never shares one with its source.
            clone.Id = IdHelper.GenerateUniqueId();
            clone.Name = newName;
            clone.IsBase = ToCreateBaseObject;

            Repository.AddObject(clone);
            // With toSave false the clone is in the repository but unsaved, and the event is still
            // published.
            if (toSave)
                Repository.SaveObject(clone);

            EventAggregator.GetEvent<MultiEntityCloned<T>>().Publish(new MultiEntityClonedEventArgs<T>(obj2clone, clone));
            return clone;
        }
    }
}
