using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A game type of Config - Game Types: the hands it takes, the popup and HUD profiles shown for them,
    /// and the stats that tell a reg from a fish in it.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class GameTypeOption
    {
        /// <summary>
        /// The game type of a hand that no game type of the settings takes.
        /// </summary>
        public static readonly GameTypeOption Unrecognized = new GameTypeOption(0, "Unrecognized", GameType.Empty, null, null);

        [ProtoMember(1)]
        public int Id;
        [ProtoMember(2)]
        public string Name;
        [ProtoMember(3)]
        public GameType GameType;
        /// <summary>
        /// 0 means the id is not known yet, and the profile is then looked up by PopupProfileName.
        /// </summary>
        [ProtoMember(4)]
        public int PopupProfileId;
        [ProtoMember(5)]
        public int HudProfileId;
        [ProtoMember(6)]
        public FishRegOption FishRegOption = new FishRegOption();
        /// <summary>
        /// Names of the profiles to take while their ids are not known yet (the default game types).
        /// </summary>
        [ProtoMember(7)]
        public string PopupProfileName;
        [ProtoMember(8)]
        public string HudProfileName;

        /// <summary>
        /// Needed by protobuf-net, which builds the object through a parameterless constructor
        /// before filling its fields.
        /// </summary>
        public GameTypeOption()
        {
        }

        public GameTypeOption(int id, string name, GameType gameType, string popupProfileName, string hudProfileName, FishRegOption fishRegOption = null)
        {
            Id = id;
            Name = name;
            GameType = gameType;
            PopupProfileName = popupProfileName;
            HudProfileName = hudProfileName;
            // A null argument still gets the no-limit-cash defaults, so this constructor never
            // leaves FishRegOption null.
            FishRegOption = fishRegOption ?? new FishRegOption();
        }

        /// <summary>
        /// The popup profile of this game type: by its id, else by its name; null when none is loaded.
        /// </summary>
        public PopupProfile PopupProfile => GetProfile<PopupProfile>(PopupProfileId, PopupProfileName);

        /// <summary>
        /// The HUD profile of this game type: by its id, else by its name; null when none is loaded.
        /// </summary>
        public HudProfile HudProfile => GetProfile<HudProfile>(HudProfileId, HudProfileName);

        private static T GetProfile<T>(int id, string name) where T : MultiEntity
        {
            var repository = Workflow.Get<Repository<T>>();
            // A nonzero id decides alone. If GetById finds nothing, the name is not tried.
            if (id != 0)
                return repository.GetById(id);

            // No id and no name gives null.
            return name == null ? null : repository.GetByName(name);
        }

        public override string ToString() => $"{Name} [{Id}]";
    }
}
