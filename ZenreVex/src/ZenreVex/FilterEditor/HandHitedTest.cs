using ZenreVex.ParseAndProcess;

namespace ZenreVex.FilterEditor
{
    /// <summary>A hand the filter test found, with the player in it that the filter hit.</summary>
    public class HandHitedTest
    {
        public Hand Hand { get; set; }

        /// <summary>
        /// The player in Hand whom the filter hit.
        /// </summary>
        public string HitedPlayer { get; set; }
    }
}
