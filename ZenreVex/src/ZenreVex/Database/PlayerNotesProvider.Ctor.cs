using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database {
	public partial class PlayerNotesProvider {
		/// <summary>The players' notes, each read from its file (PlayerNotesSaveLoad) when first asked for and kept.</summary>
		public PlayerNotesProvider() {
			cache = new KeyValueCache<NicknameRoom, PlayerNotes>(new PlayerNotesSaveLoad());
			// One lock guards every read and write of the cache.
			lckCache = new object();
		}
	}
}
