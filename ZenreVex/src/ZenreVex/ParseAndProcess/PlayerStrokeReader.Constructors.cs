using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public partial class PlayerStrokeReader
    {
        /// <summary>
        /// Reader of the rest of a stroke that starts with the player's nickname.
        /// </summary>
        public PlayerStrokeReader(PlayerParsedData player, StringReader reader)
        {
            // Every Read method below writes into this player or into the reader's hand result.
            Player = player;
            this.reader = reader;
        }
    }
}
