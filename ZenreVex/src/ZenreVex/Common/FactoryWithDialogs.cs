using System.Windows;
using Common;
using Common.ObjectCopier;

namespace ZenreVex.Common
{
    /// <summary>
    /// Factory that asks the user before it deletes an entity
    /// </summary>
    public class FactoryWithDialogs<T> : Factory<T> where T : MultiEntity
    {
        public FactoryWithDialogs(IObjectCopier objectCopier, bool toCreateBaseObject) : base(objectCopier, toCreateBaseObject)
        {
        }

        /// <returns>true when the user agreed and the entity went to the bin</returns>
        public bool DeleteWithDialog(T obj)
        {
            // Only Yes deletes. No, Cancel and any other answer leave the entity and return false.
            var answer = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false);
            if (answer != MessageBoxResult.Yes)
                return false;

            Repository.DeleteToBin(obj);
            return true;
        }
    }
}
