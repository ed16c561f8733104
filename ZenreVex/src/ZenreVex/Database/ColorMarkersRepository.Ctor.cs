using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public partial class ColorMarkersRepository
    {
        /// <summary>
        /// The players' colour markers where the 2.0 converter saves them (PathsProvider's folder and extension of
        /// PlayerColorMarker), each file named by the player's nickname and room abbreviation.
        /// </summary>
        public ColorMarkersRepository()
        {
            // The key's text: nickname, a comma, then the room's abbreviation. This is the order
            // the file names use.
            ToStringConverter = player => player.Nickname + "," + player.Room.ToAbbreviation();
        }

        /// <summary>
        /// Folder and extension both come from PathsProvider for PlayerColorMarker.
        /// </summary>
        public override string Directory => PathsProvider.GetAbsoluteDir<PlayerColorMarker>();

        protected override string Extension => PathsProvider.GetExtension<PlayerColorMarker>();
    }
}
