using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public partial class ActionStrokeReader
    {
        /// <summary>
        /// Reader of the rest of an action stroke that starts with the player's nickname; the action read is the player's.
        /// </summary>
        public ActionStrokeReader(PlayerParsedData player, StringReader reader)
        {
            // The reader continues from where the nickname ended.
            Player = player;
            _reader = reader;
            // The nickname is set at once, so the action carries it even if nothing else gets
            // read.
            Action = new ActionParsedData { Nickname = player.Nickname };
        }
    }
}
