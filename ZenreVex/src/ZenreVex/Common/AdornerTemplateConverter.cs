/*
 * Abstract hook that picks the data template shown while something is being dragged, from that
 * drag's information.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public abstract class AdornerTemplateConverter
    {
        #region Methodes

        public abstract DataTemplate Convert(DragInfo dragInfo);

        #endregion
    }
}
