using ZenreVex.Common;

namespace ZenreVex.ParseAndProcess
{
    public partial class PlayerInHand
    {
        public PlayerInHand()
        {
        }

        /// <summary>
        /// Only Nickname is set; Equals(string) and ToString depend on it.
        /// </summary>
        public PlayerInHand(string nickname)
        {
            Nickname = nickname;
        }

        /// <summary>
        /// The player is shown in the HUD of the hand's table.
        /// </summary>
        [Initial]
        public bool IsHud { get; set; }
    }
}
