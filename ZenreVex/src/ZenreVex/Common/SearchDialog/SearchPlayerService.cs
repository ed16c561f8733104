/*
 * Opens the generic search dialog over every player the players repository returns, wrapping each
 * one as a searchable item that carries its nickname and room. It converts the chosen item into a
 * NicknameRoom, or returns null when the dialog returns no item.
 */
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchPlayerService
    {
        public static NicknameRoom? ShowSearchPlayerDialog()
        {
            // The watermark is built from localized strings, giving the search word followed by
            // the lowercased player label.
            return SearchDialogService<SearchPlayerSearchableItem>.ShowSearchDialog(
                $"{Properties.Common.Search} {Properties.Poker.Player.ToLower()}...",
                Workflow.Get<PlayersRepository>().GetAllPlayers().Select(x => new SearchPlayerSearchableItem()
                {
                    Nickname = x.Player.Nickname,
                    Room = x.Player.Room
                }),
                x =>
                {
                    // This callback sets the size limits of the dialog window.
                    x.MinHeight = 300;
                    x.MaxHeight = 700;
                    x.MinWidth = 350;
                })?.ToNicknameRoom();
        }

        private class SearchPlayerSearchableItem : ISearchableItem
        {
            public string Nickname;
            public Rooms Room;

            public NicknameRoom ToNicknameRoom()
            {
                NicknameRoom nr = default(NicknameRoom);
                nr.Nickname = Nickname;
                nr.Room = Room;
                return nr;
            }

            /// <summary>
            /// Only the nickname is searched, so typing room text finds nothing.
            /// </summary>
            public string SearchableText => Nickname;
            public bool HitsSearchCriteria { get; set; }
            public int SearchPriority{ get; set; }

            public override string ToString()
            {
                // The list shows the room as its abbreviation next to the nickname.
                return $"{Nickname} ({Room.ToAbbreviation()})";
            }
        }
    }
}
