/*
 * Shared clone and edit actions for cells that point at a MultiEntity by id. A clone copies the
 * entity through its factory, opens the copy in the editor and returns it. Edit opens the entity
 * itself, or shows a not-found dialog when the id does not resolve.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class MultiEntityCellContentHelper<T> where T : MultiEntity
    {
        public T CloneExecute(int entityId)
        {
            var entity = entityId.GetEntity<T>();
            if (entity != null)
            {
                var copy = Workflow.Get<Factory<T>>().CloneObject(entity);
                Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(copy);
                return copy;
            }
            return null;
        }

        public void EditExecute(int entityId)
        {
            T model = entityId.GetEntity<T>();

            if (model != null)
            {
                Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(model);
            }
            else
            {
                // The message joins the entity type name, such as "Filter", with the localized
                // not-found text.
                Workflow.Get<IMessageDialogService>().ShowOkDialog($"{typeof(T).Name} {Properties.Common.NotFound}");
            }
        }
    }
}
