namespace Common
{
    /// <summary>Walks up the view model tree through ViewModelBase.Parent.</summary>
    public static class ViewModelTreeHelper
    {
        /// <summary>The nearest view model of type T above this one, or null.</summary>
        public static T FindParent<T>(this ViewModelBase viewModel) where T : class
        {
            object parent = viewModel?.Parent;
            while (parent != null)
            {
                if (parent is T found)
                    return found;
                parent = (parent as ViewModelBase)?.Parent;
            }
            return null;
        }

        /// <summary>The farthest view model of type T above this one (the root of a tree of them), or null.</summary>
        public static T FindRootParent<T>(this ViewModelBase viewModel) where T : class
        {
            T root = null;
            object parent = viewModel?.Parent;
            while (parent != null)
            {
                if (parent is T found)
                    root = found;
                parent = (parent as ViewModelBase)?.Parent;
            }
            return root;
        }
    }
}
