namespace ZenreVex.Import
{
    public partial class UnbuiltHandsProvider
    {
        /// <summary>
        /// The hands whose statistics are not built yet; the id of the last hand built is read from the database
        /// when first needed, then kept and saved every 5000 hands marked as built (and on Flush).
        /// </summary>
        public UnbuiltHandsProvider()
        {
            LockObject = new object();
            // -1 means "not read yet"; the getter loads the value from key_value on first use.
            _hhIdOfLastBuiltHand = -1;
        }
    }
}
