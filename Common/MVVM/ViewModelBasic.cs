namespace Common.MVVM.ViewModels
{
    /// <summary>A view model over a state object that it edits in place: SetModel fills it from the state,
    /// ApplyChanges writes its edits back.</summary>
    public abstract class ViewModelBasic<TModel> : ObservableObject
    {
        public TModel Model { get; protected set; }

        public abstract void SetModel(TModel model);

        public abstract void ApplyChanges();
    }
}
