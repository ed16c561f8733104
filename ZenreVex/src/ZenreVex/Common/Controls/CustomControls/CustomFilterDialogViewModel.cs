using ZenreVex.Model;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Viewmodel class for Filter editor
    /// </summary>
    public class CustomFilterDialogViewModel : CustomMultiEntityDialogViewModel<Filter>
    {
        /// <summary>
        /// Constructor of the viewmodel
        /// </summary>
        /// <param name="entity">Filter item</param>
        public CustomFilterDialogViewModel(Filter entity) : base(entity)
        {
        }
    }
}
