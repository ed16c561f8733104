namespace ZenreVex.Packages
{
    /// <summary>Builds stats into the popup, stat page and table of the context it is given (StatBuilderContextBuilder.GetBuilder).</summary>
    public class PopupStatBuilder
    {
        public StatBuilderContext Context;

        /// <summary>
        /// Keeps the context it is given; nothing is built until its members are used.
        /// </summary>
        public PopupStatBuilder(StatBuilderContext context)
        {
            Context = context;
        }
    }
}
