/*
 * Edits one game type option: its game type, its display name, the chosen popup and HUD profiles,
 * and the nested fish/reg thresholds. SetModel builds child view models for the game type and
 * FishRegOption. It fills any missing profile with the first profile in the matching repository,
 * reached through Workflow.Get. GetModel copies the values back and stores the profiles by Id. The
 * refresh methods rebuild AvailablePopups and AvailableHuds from the repositories, and the profile
 * event handlers call them after any add, clone, remove or update.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public partial class GameTypeOptionViewModel : ViewModelBase<GameTypeOption>
    {
        private GameTypeViewModel gameType;
        private string name;
        private PopupProfile popupProfile;
        private HudProfile hudProfile;
        /// <summary>
        /// These lists are the choices offered by the profile pickers. They stay null until
        /// RefreshAvailablePopups or RefreshAvailableHuds runs, because SetModel does not fill
        /// them.
        /// </summary>
        private ObservableCollection<PopupProfile> availablePopups;
        private ObservableCollection<HudProfile> availableHuds;
        private FishRegOptionViewModel fishRegOption;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(GameTypeOption model)
        {
            this.GameType = new GameTypeViewModel(model.GameType, true, null);
            // A null name becomes the literal "new game type", while an empty string is kept as it
            // is.
            this.Name = model.Name ?? "new game type";
            // When there is no popup profile, the model's id is pointed at the first profile in
            // the repository, or 0 if the repository is empty. This changes the model itself, not
            // only the view model.
            if (model.PopupProfile == null)
                model.PopupProfileId = Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault<PopupProfile>()?.Id ?? 0;
            if (model.HudProfile == null)
                model.HudProfileId = Workflow.Get<Repository<HudProfile>>().ListObjects.FirstOrDefault<HudProfile>()?.Id ?? 0;
            // The fallback repeats the repository lookup, so the view model shows the same first
            // profile whose id was just stored, provided the repository has not changed between
            // the two lookups. With an empty repository, PopupProfile and HudProfile are null.
            this.PopupProfile = model.PopupProfile ?? Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault<PopupProfile>();
            this.HudProfile = model.HudProfile ?? Workflow.Get<Repository<HudProfile>>().ListObjects.FirstOrDefault<HudProfile>();
            this.FishRegOption = new FishRegOptionViewModel(model.FishRegOption, true, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override GameTypeOption GetModel(GameTypeOption model)
        {
            model.GameType = this.GameType.GetModel();
            model.Name = this.Name;
            // Profiles are saved by Id only, and a null selection is saved as 0. This matches the
            // 0 that SetModel stores for an empty repository: for example, with no HUD profiles,
            // HudProfileId is 0 both ways.
            model.PopupProfileId = this.PopupProfile?.Id ?? 0;
            model.HudProfileId = this.HudProfile?.Id ?? 0;
            // The nested thresholds come from the FishRegOptionViewModel built in SetModel, so
            // SetModel must run before GetModel.
            model.FishRegOption = this.FishRegOption.GetModel();
            return model;
        }

        public GameTypeViewModel GameType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.gameType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.gameType = value;
                this.RaisePropertyChanged("GameType");
            }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public PopupProfile PopupProfile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.popupProfile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.popupProfile = value;
                this.RaisePropertyChanged("PopupProfile");
            }
        }

        public HudProfile HudProfile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.hudProfile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.hudProfile = value;
                this.RaisePropertyChanged("HudProfile");
            }
        }

        public ObservableCollection<PopupProfile> AvailablePopups
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.availablePopups;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.availablePopups = value;
                this.RaisePropertyChanged("AvailablePopups");
            }
        }

        public ObservableCollection<HudProfile> AvailableHuds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.availableHuds;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.availableHuds = value;
                this.RaisePropertyChanged("AvailableHuds");
            }
        }

        public FishRegOptionViewModel FishRegOption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.fishRegOption;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fishRegOption = value;
                this.RaisePropertyChanged("FishRegOption");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshAvailablePopups()
        {
            // Each call replaces the old collection with a new one, and the setter's
            // PropertyChanged lets bound pickers switch to it. The current PopupProfile selection
            // is not changed here.
            this.AvailablePopups = Workflow.Get<Repository<PopupProfile>>().ListObjects.ToObservableCollection<PopupProfile>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshAvailableHuds()
        {
            this.AvailableHuds = Workflow.Get<Repository<HudProfile>>().ListObjects.ToObservableCollection<HudProfile>();
        }

        /// <summary>
        /// Every handler ignores its argument and rebuilds the whole list. So a single added,
        /// cloned, removed or updated profile costs a full reload from the repository.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfileAdded(PopupProfile profile)
        {
            this.RefreshAvailablePopups();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfilesCloned(MultiEntityClonedEventArgs<PopupProfile> args)
        {
            this.RefreshAvailablePopups();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfileRemoved(PopupProfile profile)
        {
            this.RefreshAvailablePopups();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfileUpdated(PopupProfile profile)
        {
            this.RefreshAvailablePopups();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHudProfileAdded(HudProfile profile)
        {
            this.RefreshAvailableHuds();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHudProfilesCloned(MultiEntityClonedEventArgs<HudProfile> args)
        {
            this.RefreshAvailableHuds();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHudProfileRemoved(HudProfile profile)
        {
            this.RefreshAvailableHuds();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHudProfileUpdated(HudProfile profile)
        {
            this.RefreshAvailableHuds();
        }
    }
}
