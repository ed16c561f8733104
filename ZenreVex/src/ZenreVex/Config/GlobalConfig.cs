namespace ZenreVex.Config
{
    /// <summary>
    /// Settings of the program as built, not of the user
    /// </summary>
    public static class GlobalConfig
    {
        /// <summary>
        /// Whether the factories may create base entities (the filters, stats and profiles the product ships);
        /// off in the product: the user's entities are never base ones
        /// </summary>
        public static bool AllowCreateBaseEntities = false;
    }
}
