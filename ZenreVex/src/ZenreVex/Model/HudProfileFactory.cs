/*
 * Clones a HUD profile for the factory base class. The copy gets a cloned popup, a freshly
 * generated unique id and the given name, and the factory's own base flag decides IsBase. The pack
 * id and the hidden and removal flags come from the source. The clone is added to the repository,
 * written only when toSave is true, and then announced through the event aggregator.
 */
using Common;
using Common.ObjectCopier;

using ZenreVex;
using ZenreVex.Common;

using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public class HudProfileFactory : FactoryWithDialogs<HudProfile>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HudProfile CloneObject(string newName, HudProfile obj2clone, bool toSave)
        {
            HudProfile hudProfile = new HudProfile
                                        {
                                            Popup = obj2clone.Popup.Clone(),
                                            Id = IdHelper.GenerateUniqueId(),
                                            Name = newName,
                                            IsBase = this.ToCreateBaseObject,
                                            PackId = obj2clone.PackId,
                                            IsHiddenInEditor = obj2clone.IsHiddenInEditor,
                                            ShouldBeRemovedIfNotPurchased = obj2clone.ShouldBeRemovedIfNotPurchased
                                        };

            // The clone joins the repository before the optional save and before the event, so
            // subscribers receive an object that is already registered.
            Repository.AddObject(hudProfile);
            if (toSave)
            {
                Repository.SaveObject(hudProfile);
            }

            // The event carries both the source and the clone, so listeners can link them.
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<HudProfile>>()
                    .Publish(new MultiEntityClonedEventArgs<HudProfile>(obj2clone, hudProfile));
            return hudProfile;
        }

        /// <summary>
        /// Passes the copier and the base-object flag straight to FactoryWithDialogs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HudProfileFactory(IObjectCopier objectCopier, bool toCreateBaseObject)
            : base(objectCopier, toCreateBaseObject)
        {
        }
    }
}
