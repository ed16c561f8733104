namespace ZenreVex.Database.Services
{
    public partial class ImportMemoryLimitPolicy
    {
        /// <param name="handledMemoryUsage">the memory in MB the program may use whatever the machine has left</param>
        public ImportMemoryLimitPolicy(float handledMemoryUsage)
        {
            // Not checked: 0 or less puts every positive usage over the limit.
            _handledMemoryUsage = handledMemoryUsage;
        }
    }
}
