using Common;

namespace ZenreVex.Common
{
    public partial class MultiEntityViewModel<T>
    {
        /// <summary>A view model of the entity that fills itself from it later (setModel false), once what SetModel
        /// fills (its pickers, ...) is made.</summary>
        protected MultiEntityViewModel(T model, bool setModel) : base(model, setModel)
        {
        }
    }
}
