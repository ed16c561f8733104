/*
 * Keeps, for each poker room, the nickname treated as the hero and persists it through the
 * SingleFileObject base, reached through the lazily loaded static I. Single reads and writes lock
 * the dictionary itself, so the auto-import handler and UI callers can share it. IsHero accepts a
 * nickname matching either the room's hero name from ConfigRooms or this table. After
 * SubscribeToAutoImport is called, each auto-imported hand that carries a new or changed hero name
 * updates the table and saves the file.
 */
using System;
using System.Collections.Generic;
using Common;
using static Common.Workflow;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;
using Rooms = ZenreVex.Poker.Rooms;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    public class ConfigHeronames : SingleFileObject<ConfigHeronames>
    {
        private static ConfigHeronames instance;

        [ProtoMember(1)]
        public Dictionary<Rooms, string> Heronames = new Dictionary<Rooms, string>();

        /// <summary>
        /// The first access builds an instance and loads the saved file into it; later accesses
        /// reuse that same object.
        /// </summary>
        public static ConfigHeronames I => instance ?? (instance = new ConfigHeronames().Load());

        public string GetHeroname(Rooms room)
        {
            lock (Heronames)
            {
                return Heronames.GetValue(room);
            }
        }

        public void SetHeroname(Rooms room, string heroname)
        {
            lock (Heronames)
            {
                Heronames.AddOrSet(room, heroname);
            }
        }

        public IEnumerable<NicknameRoom> GetAllHeros()
        {
            // This enumeration runs over the live dictionary without taking the lock, pairing each
            // name with its room.
            foreach (var kvp in Heronames) yield return kvp.Value.ToNicknameRoom(kvp.Key);
        }

        public bool IsHero(string nickname, Rooms room) => ConfigRooms.I.GetHeroname(room) == nickname ||
                                                           GetHeroname(room) == nickname;

        public void SubscribeToAutoImport()
        {
            EventAggregator.GetEvent<HandAutoImported>().Subscribe(h =>
            {
                lock (Heronames)
                {
                    // Saves only on a real change: if the table maps a room to "Bob" and a hand
                    // arrives with "Bob", nothing is written, while "Ann" or a room not yet stored
                    // updates and saves.
                    if (h.Heroname != null && (!Heronames.ContainsKey(h.Room) ||
                        Heronames[h.Room] != h.Heroname))
                    {
                        // SetHeroname takes the same lock again, which a Monitor lock allows on
                        // the same thread.
                        SetHeroname(h.Room, h.Heroname);
                        Save();
                    }
                }
            });
        }
    }
}
