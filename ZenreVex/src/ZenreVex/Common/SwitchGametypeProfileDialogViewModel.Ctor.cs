using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
  public partial class SwitchGametypeProfileDialogViewModel<T>
  {
    /// <summary>
    /// Switches the game type (the two last other game types of the HUD or of the popup at hand first) or the
    /// profile shown; the observer is told of each switch.
    /// </summary>
    public SwitchGametypeProfileDialogViewModel(GameTypeOption gameType, int profileId, ISwitchProfileDialogObserver observer)
    {
      this.observer = observer;
      // The repository may be missing, and the profile list then starts empty.
      profilesRepository = Workflow.Get<Repository<T>>();
      profilesForGametypeProvider = Workflow.Get<IProfileForGametypeProvider>();
      GameType = gameType;
      Profile = profileId.GetEntity<T>();
      AvailableProfiles = new ObservableCollection<T>(profilesRepository?.ListObjects ?? new List<T>());
      AvailableGameTypes = ConfigGameTypes.I.GameTypes;

      // HudProfile uses the HUD history and any other T the popup history. A missing history
      // counts as empty.
      var previousGameTypes = (typeof(T) == typeof(HudProfile) ? ConfigGameTypes.I.PreviousGameTypesInHud : ConfigGameTypes.I.PreviousGameTypesInPopup)
        ?? new ExpirableList<GameTypeOption>();
      // The current game type and null entries are left out, so the shortcuts always offer a real
      // switch. With fewer than two left, the rest stay null.
      var others = previousGameTypes.Where(x => x != null && !x.Equals(gameType)).ToList();
      PreviousGameType1 = others.ElementAtOrDefault(0);
      PreviousGameType2 = others.ElementAtOrDefault(1);

      SwitchGameTypeCommand = new RelayCommand<GameTypeOption>(SwitchGameType, ExecuteCanSwitchGameTypeCommand);
      SwitchProfileCommand = new RelayCommand<T>(ExecuteSwitchProfileCommand, CanExecuteSwitchProfileCommand);
    }
  }
}
