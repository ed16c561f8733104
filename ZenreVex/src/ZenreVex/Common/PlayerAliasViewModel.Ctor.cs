using ZenreVex.Model;

namespace ZenreVex.Common
{
    public partial class PlayerAliasViewModel
    {
        private bool isDirty;

        public PlayerAliasViewModel(PlayerAlias model) : base(model)
        {
            // The title is first set from the current name and player count.
            Title = ToString();
            // This listens to the view model's own property changes, so Name and PlayersCount keep
            // Title and IsDirty current.
            PropertyChanged += OnModelPropertyChanged;
        }

        /// <summary>
        /// The alias was renamed or its players changed since it was loaded or saved
        /// </summary>
        public bool IsDirty
        {
            get => isDirty;
            set
            {
                isDirty = value;
                RaisePropertyChanged(nameof(IsDirty));
            }
        }
    }
}
