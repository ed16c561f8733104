namespace ZenreVex.Model
{
    public partial class ActionInFilter
    {
        /// <summary>An action of the default type, not the player's, with no parameters and every position (what the
        /// builders start from and the deserializer fills).</summary>
        public ActionInFilter() : this(default(Poker.ActionTypes), false)
        {
        }
    }
}
