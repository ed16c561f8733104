/*
 * Holds the state behind a dialog that picks a game type and a profile of type T: the current
 * selections, the available profiles and game types, and two earlier game types. The private
 * switch methods set the selection through the property setters, which raise change notifications,
 * and then tell the observer, passing the current profile's Id. The command predicates reject null
 * and anything equal to the current selection. Only GameType, Profile and AvailableProfiles raise
 * PropertyChanged; the other properties just store values.
 */
using Common;
using ZenreVex.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenreVex.Common
{
  public partial class SwitchGametypeProfileDialogViewModel<T> : ObservableObject where T : MultiEntity
  {
    private readonly ISwitchProfileDialogObserver observer;

    private Repository<T> profilesRepository;

    private IProfileForGametypeProvider profilesForGametypeProvider;

    private GameTypeOption gameType;

    private T profile;

    private ObservableCollection<T> availableProfiles;

    private GameTypeOption previousGameType1;

    private GameTypeOption previousGameType2;

    private RelayCommand<GameTypeOption> switchGamaTypeCommand;

    private RelayCommand<T> switchProfileCommand;

    private List<GameTypeOption> availableGameTypes;

    public GameTypeOption GameType
    {
      get
      {
        return gameType;
      }
      set
      {
        gameType = value;
        RaisePropertyChanged("GameType");
      }
    }

    public T Profile
    {
      get
      {
        return profile;
      }

      set
      {
        profile = value;
        RaisePropertyChanged("Profile");
      }
    }

    public ObservableCollection<T> AvailableProfiles
    {
      get
      {
        return availableProfiles;
      }

      set
      {
        availableProfiles = value;
        RaisePropertyChanged("AvailableProfiles");
      }
    }

    public GameTypeOption PreviousGameType1
    {
      get
      {
        return previousGameType1;
      }

      set
      {
        previousGameType1 = value;
      }
    }

    public GameTypeOption PreviousGameType2
    {
      get
      {
        return previousGameType2;
      }

      set
      {
        previousGameType2 = value;
      }
    }

    public RelayCommand<GameTypeOption> SwitchGameTypeCommand
    {
      get
      {
        return switchGamaTypeCommand;
      }

      set
      {
        switchGamaTypeCommand = value;
      }
    }

    public RelayCommand<T> SwitchProfileCommand
    {
      get
      {
        return switchProfileCommand;
      }

      set
      {
        switchProfileCommand = value;
      }
    }

    public List<GameTypeOption> AvailableGameTypes
    {
      get
      {
        return availableGameTypes;
      }

      set
      {
        availableGameTypes = value;
      }
    }

    private void SwitchGameType(GameTypeOption newGameType)
    {
      // This compares by reference, whereas ExecuteCanSwitchGameTypeCommand compares with Equals.
      if (ReferenceEquals(GameType, newGameType))
        return;

      GameType = newGameType;
      // Profile must be non-null here, because its Id is passed to the observer.
      observer.OnGameTypeSwitched(newGameType, Profile.Id);
    }

    private void SwitchProfile(T profile)
    {
      // This compares by reference, while CanExecuteSwitchProfileCommand compares Ids, so the
      // command blocks a different instance that has the current Id.
      if (profile != Profile)
      {
        Profile = profile;
        // The observer receives the game type that is current at the moment of the switch.
        observer.OnProfileSwitched(GameType, Profile.Id);
      }
    }

    private bool ExecuteCanSwitchGameTypeCommand(GameTypeOption gameType)
    {
      if (gameType == null)
        return false;

      return !gameType.Equals(GameType);
    }

    private void ExecuteSwitchProfileCommand(T x)
    {
      SwitchProfile(x);
    }

    private bool CanExecuteSwitchProfileCommand(T x)
    {
      if (x == null)
        return false;

      // When no profile is selected yet, any non-null profile can be chosen.
      if (Profile == null)
        return true;

      return x.Id != Profile.Id;
    }
  }
}
