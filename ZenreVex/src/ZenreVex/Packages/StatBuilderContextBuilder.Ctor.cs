namespace ZenreVex.Packages
{
    public partial class StatBuilderContextBuilder
    {
        /// <summary>Sets up the context given (a new one, or one to refactor) through its chained calls.</summary>
        public StatBuilderContextBuilder(StatBuilderContext context)
        {
            // The context given is the one every chained call sets up.
            _context = context;
        }
    }
}
