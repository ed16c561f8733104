/*
 * Clones a popup profile for the factory base class. The cloned popup goes to the constructor, and
 * the copy gets a new unique id, the given name and the factory's base flag. The pack id and the
 * hidden and removal flags are copied from the source. The clone is added to the repository, saved
 * when toSave is set, and a cloned event naming source and copy is published.
 */
using Common;
using Common.ObjectCopier;

using ZenreVex;
using ZenreVex.Common;

using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public class PopupProfileFactory : FactoryWithDialogs<PopupProfile>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override PopupProfile CloneObject(string newName, PopupProfile obj2clone, bool toSave)
        {
            // The popup is cloned, not shared, so later edits to the copy leave the source's popup
            // unchanged.
            PopupProfile popupProfile = new PopupProfile(obj2clone.Popup.Clone())
                                            {
                                                Id = IdHelper.GenerateUniqueId(),
                                                Name = newName,
                                                IsBase = this.ToCreateBaseObject,
                                                PackId = obj2clone.PackId,
                                                IsHiddenInEditor = obj2clone.IsHiddenInEditor,
                                                ShouldBeRemovedIfNotPurchased = obj2clone.ShouldBeRemovedIfNotPurchased
                                            };

            Repository.AddObject(popupProfile);
            if (toSave)
            {
                Repository.SaveObject(popupProfile);
            }

            // Publishing comes last, so listeners see the clone already in the repository and
            // saved if toSave was true.
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<PopupProfile>>()
                    .Publish(new MultiEntityClonedEventArgs<PopupProfile>(obj2clone, popupProfile));
            return popupProfile;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PopupProfileFactory(IObjectCopier objectCopier, bool toCreateBaseObject)
            : base(objectCopier, toCreateBaseObject)
        {
        }
    }
}
