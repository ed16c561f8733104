/*
 * Gives access to each player's notes through a cache, with every call locking on lckCache.
 * GetNotes adds an empty notes object when a player has none cached, so later calls get that same
 * instance.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace ZenreVex.Database {
	public partial class PlayerNotesProvider {
		private KeyValueCache<NicknameRoom, PlayerNotes> cache;
		private object lckCache;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerNotes GetNotes(NicknameRoom player) {
			lock(lckCache) {
				PlayerNotes notes = cache.GetItem(player);
				if(notes == null) {
					notes = new PlayerNotes {
						Player = player,
						Notes = new System.Collections.Generic.List<Note>()
					};
					cache.AddToCache(player, notes);
				}

				return notes;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool HasNotes(NicknameRoom player) {
			lock(lckCache) {
				// An uncached player gives null, which compares false. The result is true only for
				// cached notes where IsEmptyExceptStatNotes is false, so the empty entries
				// GetNotes creates count as no notes.
				return cache.GetItem(player)?.IsEmptyExceptStatNotes() == false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SaveNotes(PlayerNotes notes) {
			lock(lckCache) {
				// This saves through a new PlayerNotesSaveLoad and does not touch the cache.
				// PlayerNotesSaved is published while the lock is still held.
				new PlayerNotesSaveLoad().SaveNotes(notes);

				Workflow.EventAggregator.GetEvent<PlayerNotesSaved>().Publish(notes);
			}
		}
	}
}
