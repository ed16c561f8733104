namespace Common
{
    /// <summary>Base of every view model: observable, with the view model that holds it.</summary>
    public abstract class ViewModelBase : ObservableObject
    {
        protected ViewModelBase(object parent = null)
        {
            Parent = parent;
        }

        /// <summary>The view model that holds this one (null for a root).</summary>
        public object Parent { get; set; }

        /// <summary>Drops what the view model holds so that it can be collected once its view is gone.</summary>
        protected virtual void ClearReferences()
        {
            Parent = null;
        }

        /// <summary>The model with the view model's state written into it, for callers that do not know its type.</summary>
        public abstract object GetModelBase();
    }

    /// <summary>
    /// A view model that edits a model: SetModel fills the view model from a model, GetModel(model) writes the view
    /// model's state into a model and returns it.
    /// </summary>
    public abstract class ViewModelBase<TModel> : ViewModelBase
    {
        /// <summary>A view model whose model comes later, through SetModel.</summary>
        protected ViewModelBase()
        {
        }

        protected ViewModelBase(TModel model, bool setModel = true, object parent = null) : base(parent)
        {
            Model = model;
            if (setModel && model != null)
                SetModel(model);
        }

        /// <summary>The model this view model was made from (or last filled from).</summary>
        public TModel Model { get; set; }

        /// <summary>Fills the view model from the model.</summary>
        public abstract void SetModel(TModel model);

        /// <summary>Writes the view model's state into the model given and returns it.</summary>
        public virtual TModel GetModel(TModel model)
        {
            return model;
        }

        /// <summary>Writes the view model's state into its own model and returns the model.</summary>
        public TModel GetModel()
        {
            return OnUpdateModel(GetModel(Model));
        }

        public override object GetModelBase()
        {
            return GetModel();
        }

        /// <summary>Called with the model that GetModel has written; derived view models follow it up here.</summary>
        protected virtual TModel OnUpdateModel(TModel model)
        {
            Model = model;
            return model;
        }

        /// <summary>Fills the view model again from its own model.</summary>
        public virtual void UpdateFromModel()
        {
            SetModel(Model);
        }

        protected override void ClearReferences()
        {
            Model = default(TModel);
            base.ClearReferences();
        }
    }
}
