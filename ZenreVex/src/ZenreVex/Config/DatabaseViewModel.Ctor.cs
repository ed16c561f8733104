namespace ZenreVex.Config
{
    public partial class DatabaseViewModel
    {
        /// <summary>A database of the server in the settings' list, with its size when it is known.</summary>
        public DatabaseViewModel(string name, string sizeString = null)
        {
            // Assigned to the fields directly, so no PropertyChanged is raised while constructing.
            this.name = name;
            this.sizeString = sizeString;
        }
    }
}
