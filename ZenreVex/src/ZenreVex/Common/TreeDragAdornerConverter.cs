/*
 * Chooses the drag adorner template for tree drags. It returns the entity template only when the
 * drag carries a Filter and a list of at most one tree item; every other drag gets the
 * multi-selection template.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class TreeDragAdornerConverter : AdornerTemplateConverter
    {
        #region Fields

        private DataTemplate entityTemplate;
        private DataTemplate multiSelectionTemplate;

        #endregion

        #region Properties

        public DataTemplate EntityTemplate {
            get => entityTemplate;
            set => entityTemplate = value;
        }

        public DataTemplate MultiSelectionTemplate {
            get => multiSelectionTemplate;
            set => multiSelectionTemplate = value;
        }

        #endregion

        #region Methodes

        public override DataTemplate Convert(DragInfo dragInfo)
        {
            // A Filter with a two-item list gives MultiSelectionTemplate. A Filter with an empty
            // list still falls through to EntityTemplate.
            if (dragInfo.GetData<Filter>() == null || dragInfo.GetData<List<ITreeItem>>() == null || dragInfo.GetData<List<ITreeItem>>().Count > 1)
            {
                return MultiSelectionTemplate;
            }

            return EntityTemplate;
        }

        #endregion
    }
}
