using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
    [Serializable]
    [Config]
    [ViewModel(typeof(Config.ConfigGameTypesViewModel))]
    [ProtoContract]
    public class ConfigGameTypes : SingleFileObject<ConfigGameTypes>, IHasDefault<ConfigGameTypes>
    {
        private static ConfigGameTypes instance;
        public static ConfigGameTypes I
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }

                // Loading happens only on the first read. Later reads return the same object until
                // the setter replaces it; setting null makes the next read load again.
                instance = new ConfigGameTypes().Load();
                // Save runs only when the check returns false.
                if (!NullEmptyOrHasPopupManagerPluginInstalled(instance))
                {
                    instance.Save();
                }

                return instance;
            }
            set => instance = value;
        }

        [ProtoMember(1)]
        public List<GameTypeOption> GameTypes = new List<GameTypeOption>();

        // If value is true - we should ask player which prfiles should be used when he plays new game type
        [ProtoMember(2)]
        public bool RequiresProfilesDialog;

        /// <summary>
        /// Serialized under a proto tag separate from GameTypes, so the recent popup and hud
        /// choices round-trip independently of the option list.
        /// </summary>
        [ProtoMember(3)]
        public ExpirableList<GameTypeOption> PreviousGameTypesInPopup = new ExpirableList<GameTypeOption>();
        [ProtoMember(4)]
        public ExpirableList<GameTypeOption> PreviousGameTypesInHud = new ExpirableList<GameTypeOption>();
        
        /// <summary>
        /// Returns gametype by gameTypeOptionId
        /// </summary>
        /// <param name="gameTypeOptionId">Id of gameTypeOption</param>
        public GameTypeOption FindGameType(int gameTypeOptionId) => GameTypes.FirstOrDefault(x => x.Id == gameTypeOptionId);

        /// <summary>
        /// Returns FindGameType or throws InvalidOperationException if gametype wasn't found.
        /// </summary>
        /// <exception cref="InvalidOperationException"/>
        public GameTypeOption GetGameType(int gameTypeOptionId)
        {
            // Same lookup as FindGameType: the first option whose Id matches wins, and a miss
            // throws instead of returning null.
            var result = GameTypes.FirstOrDefault(x => x.Id == gameTypeOptionId);

            if (result == null)
            {
                throw new InvalidOperationException($"No gametype with id = {gameTypeOptionId}");
            }

            return result;
        }

        /// <summary>
        /// Deferred query: it re-reads GameTypes on every enumeration, so later edits to the list
        /// show up.
        /// </summary>
        public IEnumerable<GameTypeOption> CashGameTypes => GameTypes.Where(x => x.GameType.IsCash);

        /// <summary>
        /// Returns FindGameType or throws InvalidOperationException if gametype wasn't found.
        /// </summary>
        public GameTypeOption GetGameTypeOrThrow(int gameTypeOptionId)
        {
            // Builds on FindGameType, so on a miss it throws the same exception type as
            // GetGameType, with different message text.
            var result = FindGameType(gameTypeOptionId);
            if (result == null)
                throw new InvalidOperationException($"Gametype with id = {gameTypeOptionId} not found");
            return result;
        }

        /// <summary>
        /// Returns first game type or null.
        /// </summary>
        public GameTypeOption FirstGameType => GameTypes.FirstOrDefault();

        /// <summary>
        /// Return all types which is subtype of gameTypeOption.
        /// </summary>
        public IEnumerable<GameTypeOption> GetSubtypes(GameTypeOption gameTypeOption) =>
            GameTypes.NotEqual(gameTypeOption).Where(x => x.GameType.IsSubtypeOf(gameTypeOption.GameType));

        /// <summary>
        /// Returns parents gametype of <paramref name="gameType"/>
        /// </summary>
        public IEnumerable<GameType> GetParentGametypes(GameType gameType)
        {
            // The filter runs in the opposite direction to GetSubtypes: it keeps types that
            // gameType is a subtype of, after NotEqual filters against gameType itself.
            return GameTypes
                .Select(x => x.GameType)
                .NotEqual(gameType)
                .Where(gameType.IsSubtypeOf);
        }

        /// <summary>
        /// Returns true if gametypeId is valid
        /// </summary>
        public bool IsGameTypeIdValid(int id) => GameTypes.Any(x => x.Id == id);

        /// <summary>
        /// Returns popup profile id or 0
        /// </summary>
        public int GetPopupProfileId(GameType gameType)
        {
            // Match is by GameType.Equals, not by option id, and the first equal option wins if
            // several share a GameType.
            var gameTypeOption = GameTypes.FirstOrDefault(x => x.GameType.Equals(gameType));

            if (gameTypeOption == null)
            {
                // 0 doubles as "no matching option", so callers cannot tell a missing option from
                // one whose profile id is 0.
                return 0;
            }

            return gameTypeOption.PopupProfileId;
        }
        
        /// <summary>
        /// Returns hud profile id or 0
        /// </summary>
        public int GetHudProfileId(GameType gameType)
        {
            // Same lookup as GetPopupProfileId, but it reads HudProfileId from the match.
            var hudProfile = GameTypes.FirstOrDefault(x => x.GameType.Equals(gameType));

            if (hudProfile == null)
            {
                return 0;
            }

            return hudProfile.HudProfileId;
        }
        

        /// <summary>
        /// Returns new game type option id by generating unique id.
        /// </summary>
        public GameTypeOption NewGameTypeOptionUniqueId()
        {
            // The ids of every current option are passed to GenerateUniqueShortId. The returned
            // option has only Id set and is not added to GameTypes.
            return new GameTypeOption {Id =  GameTypes.ToList(x => x.Id).GenerateUniqueShortId()};
        }

        /// <summary>
        /// Updates value of RequiresProfilesDialog.
        /// </summary>
        public void UpdateRequiresPopupDialog(bool value)
        {
            // Saving only on an actual change keeps the event handlers, which call this with a
            // recomputed value each time, from rewriting the file when nothing changed.
            if (RequiresProfilesDialog != value)
            {
                RequiresProfilesDialog = value;
                Save();
            }
        }


        /// <summary>
        /// Reports corruption through the log only; the list is not repaired or altered.
        /// </summary>
        private static bool NullEmptyOrHasPopupManagerPluginInstalled(ConfigGameTypes config)
        {
            var isCorrupted = false;
            foreach (var gameTypeOption in config.GameTypes)
            {
                // An id of 0 counts as corrupt on its own, and the loop stops at the first bad
                // option.
                if (gameTypeOption.Id == 0)
                {
                    isCorrupted = true;
                    break;
                }

                // Each option is compared with every option NotEqual keeps. For example, with ids
                // 1, 2, 2 the second option finds the third and the loop breaks.
                if (config.GameTypes.NotEqual(gameTypeOption).Any(x => x.Id == gameTypeOption.Id))
                {
                    isCorrupted = true;
                    break;
                }
            }

            if (isCorrupted)
            {
                LogSessions.Main.LogWarning(
                    "Game Types config is corrupted. Reset Config - Game Types is required. Otherwise stats will not be built correctly.");
            }

            // Returns true whether or not corruption was found.
            return true;
        }

        public ConfigGameTypes Default()
        {
            // Ids 1 to 8 are distinct and nonzero, so this list passes the corruption check. Only
            // option 4 (Limit 3-10) carries fish/reg thresholds: limp 0–2, VPIP 20–40, PFR 15–30
            // and a VPIP–PFR gap of 0–15. Options 5 to 8 pass an empty FishRegOption, and options
            // 1 to 3 pass none.
            return new ConfigGameTypes
            {
                // NLHE 3-10 max
                // Tourney 3-10 max
                // Cap 3-10 max
                // Limit 3-10 max
                // NLHE HU
                // Tourney HU
                // Cap HU
                // Limit HU
                GameTypes = new List<GameTypeOption>
                {
                    new GameTypeOption(1, "NL Cash 3-10 max", new GameType
                    {
                        PlayersInHandRange = new Range(3, 10),
                    }, "defaul", "default"),

                    new GameTypeOption(2, "Tourney 3-10 max", new GameType
                    {
                        IsTourney = true,
                        IsCash = false,
                        PlayersInHandRange = new Range(3, 10),
                    }, "defaul", "default"),

                    new GameTypeOption(3, "Cap 3-10 max", new GameType
                    {
                        IsCap = true,
                        IsNoLimitOrPotLimit = false,
                        PlayersInHandRange = new Range(3, 10),
                    }, "defaul", "default"),

                    new GameTypeOption(4, "Limit 3-10 max", new GameType
                    {
                        IsNoLimitOrPotLimit = false,
                        IsLimit = true,
                        PlayersInHandRange = new Range(3, 10),
                    }, "defaul", "default", new FishRegOption
                    {
                        LimpRange = new Range(0, 2),
                        VpipRange = new Range(20, 40),
                        PfrRange = new Range(15, 30),
                        VpipPfrDifference = new Range(0, 15)
                    }),

                    new GameTypeOption(5, "NL Cash HU", new GameType
                    {
                        PlayersInHandRange = new Range(2, 2),
                    }, "defaul", "default", new FishRegOption()),

                    new GameTypeOption(6, "Tourney HU", new GameType
                    {
                        IsTourney = true,
                        IsCash = false,
                        PlayersInHandRange = new Range(2, 2),
                    }, "defaul", "default", new FishRegOption()),

                    new GameTypeOption(7, "Cap HU", new GameType
                    {
                        IsCap = true,
                        IsNoLimitOrPotLimit = false,
                        PlayersInHandRange = new Range(2, 2),
                    }, "defaul", "default", new FishRegOption()),

                    new GameTypeOption(8, "Limit HU", new GameType
                    {
                        IsNoLimitOrPotLimit = false,
                        IsLimit = true,
                        PlayersInHandRange = new Range(2, 2),
                    }, "defaul", "default", new FishRegOption()),
                }
            };
        }

        #region Events

        // Updates requires profiles flag
        private void DeletePopupProfile(PopupProfile x)
        {
            // The flag becomes true when no option references the deleted popup profile's id. For
            // example, with options on popup profiles 3 and 5, deleting profile 4 gives Any false,
            // so the flag is set to true.
            UpdateRequiresPopupDialog(!GameTypes.Any(y => x.Id == y.PopupProfileId));
        }

        private void ResetPopupProfile(PopupProfile x)
        {
            // Same computation as DeletePopupProfile, applied to the profile being reset.
            UpdateRequiresPopupDialog(!GameTypes.Any(y => x.Id == y.PopupProfileId));
        }

        /// <summary>
        /// Checks the cloned profile's id (x.Clon.Id) rather than a source id.
        /// </summary>
        private void ImportPopupProfiles(MultiEntityClonedEventArgs<PopupProfile> x) 
            => UpdateRequiresPopupDialog(!GameTypes.Any(y => x.Clon.Id == y.PopupProfileId));

        /// <summary>
        /// The hud handlers drive the same RequiresProfilesDialog flag as the popup handlers,
        /// comparing against HudProfileId instead.
        /// </summary>
        private void DeleteHudProfile(HudProfile x) 
            => UpdateRequiresPopupDialog(!GameTypes.Any(y => x.Id == y.HudProfileId));

        private void ResetHudProfile(HudProfile x)
        {
            UpdateRequiresPopupDialog(!GameTypes.Any(y => x.Id == y.HudProfileId));
        }

        /// <summary>
        /// Hud counterpart of ImportPopupProfiles: it checks x.Clon.Id against each option's
        /// HudProfileId.
        /// </summary>
        private void ImportHudProfiles(MultiEntityClonedEventArgs<HudProfile> x)
            => UpdateRequiresPopupDialog(!GameTypes.Any(y => x.Clon.Id == y.HudProfileId));

        #endregion
    }
}
