/*
 * View model for choosing a player or a player alias, exposed to other code as an
 * IPlayersProvider. The selection commands first call CheckImport, which refuses any change while
 * a manual import runs. They then set SelectedObject, record the choice in ConfigPlayerDialog,
 * save it, and notify the optional observer. A list of recently selected players is rebuilt from
 * the config, leaving out the current selection and players the repository no longer contains.
 */
namespace ZenreVex.Common
{
	using global::Common;
	using Config;
	using Database;
	using ZenreVex.Import;
	using ZenreVex.Model;
	using Poker;
	using Properties;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	using Common.SearchDialog;

	public partial class PlayerDialogViewModel : ObservableObject, IPlayersProvider
	{
		private readonly IPlayerDialogObserver _playerDialogObserver;

		private PlayersRepository _playersRepository;

		private ObservableCollection<PlayerAliasViewModel> _aliases;

		private ObservableCollection<NicknameRoom> _lastSelectedPlayers;

		/// <summary>
		/// Holds a PlayerAliasViewModel, a boxed NicknameRoom, or null; NicknameRoom comparisons
		/// use object.Equals, so they are by value.
		/// </summary>
		private object _selectedObject;
		private bool _isOpened;
		private ImportStateProvider importStateProvider;

		public ObservableCollection<PlayerAliasViewModel> Aliases
		{
			get => _aliases;
			set => _aliases = value;
		}

		public ObservableCollection<NicknameRoom> LastSelectedPlayers
		{
			get => _lastSelectedPlayers;
			set
			{
				_lastSelectedPlayers = value;
				RaisePropertyChanged(nameof(LastSelectedPlayers));
			}
		}

		public object SelectedObject
		{
			get => _selectedObject;
			set
			{
				_selectedObject = value;

				// Any new selection also clears IsOpened, so choosing an item closes the opened
				// dialog.
				if (IsOpened)
				{
					IsOpened = false;
				}

				RaisePropertyChanged(nameof(SelectedObject));
			}
		}

		public IPlayersProvider SelectedPlayersProvider
		{
			get
			{
				// Providers are used as they are and aliases are unwrapped to their model.
				// Anything else gives null, which GetPlayers turns into an empty sequence.
				if (!(SelectedObject is IPlayersProvider selected))
				{
					PlayerAliasViewModel alias = SelectedObject as PlayerAliasViewModel;
					if (alias == null) return null;

					selected = alias.GetModel();
				}
				return selected;
			}
		}

		public bool IsOpened
		{
			get => _isOpened;
			set
			{
				_isOpened = value;
				RaisePropertyChanged(nameof(IsOpened));
			}
		}

		/// <summary>
		/// Each read of these properties creates a new RelayCommand instance.
		/// </summary>
		public ICommand ChoosePlayerCommand => new RelayCommand(ChoosePlayer);

		public ICommand EditAliasesCommand => new RelayCommand(EditAliases);

		public RelayCommand<PlayerAliasViewModel> SelectAliasCommand
		{
			get
			{
				// The CanExecute test below uses != on object, so it compares references: it is
				// false only for the alias instance that is already selected.
				return new RelayCommand<PlayerAliasViewModel>(delegate (PlayerAliasViewModel alias)
			{
				if (!CheckImport()) return;
				SelectedObject = alias;
				ConfigPlayerDialog.I.OnAliasSelected(alias.Model.Id);
				ConfigPlayerDialog.I.Save();
				_playerDialogObserver?.OnPlayerAliasSelected(MultyEntityExtensions.GetEntity<PlayerAlias>(alias.Model.Id));
			}, (PlayerAliasViewModel alias) => SelectedObject != alias);
			}
		}

		public RelayCommand<NicknameRoom> SelectPlayerCommand
		{
			get
			{
				return new RelayCommand<NicknameRoom>(SelectPlayer, (NicknameRoom nickRoom) => !object.Equals(SelectedObject, nickRoom));
			}
		}

		private void SelectPlayer(NicknameRoom nickRoom)
		{
			// Reselecting the current player is a no-op, so no import check, config save or
			// observer call happens.
			if (object.Equals(nickRoom, SelectedObject)) return;
			if (!CheckImport()) return;
			SelectedObject = nickRoom;
			ConfigPlayerDialog.I.OnPlayerSelected(nickRoom);
			ConfigPlayerDialog.I.Save();
			_playerDialogObserver?.OnPlayerSelected(nickRoom);
			// Keeps the recent list from showing the current selection, matching the filter in
			// LoadLastSelectedPlayers.
			LastSelectedPlayers.RemoveIfExists(nickRoom);
		}

		private void ChoosePlayer()
		{
			NicknameRoom? result;

			if (!CheckImport()) return;

			result = SearchPlayerService.ShowSearchPlayerDialog();

			// Checked again because an import may have started while the search dialog was shown.
			if (!CheckImport()) return;

			if (result != null)
			{
				if (!object.Equals(result.Value, SelectedObject))
				{
					SelectPlayer(result.Value);
				}
			}
		}

		private void OnConfigLoad(ConfigPlayerDialog configPlayerDialog)
		{
			DispatcherHelper.InvokeIfNotSTA(LoadLastSelectedPlayers, DispatcherPriority.Normal);
		}

		private void ClearLastSelectedPlayers(object arg)
		{
			LastSelectedPlayers?.Clear();
		}

		private void ReloadLastSelectedPlayers(object arg)
		{
			LoadLastSelectedPlayers();
		}

		private void LoadLastSelectedPlayers()
		{
			// Assigning through the setter raises PropertyChanged for the new collection. For
			// example, recent [A, B, C] with B selected and C missing from the repository gives
			// [A].
			LastSelectedPlayers = ConfigPlayerDialog.I.LastSelectedPlayers
				.Where(n => !object.Equals(n, SelectedObject) && _playersRepository.ContainsPlayer(n))
				.ToObservableCollection();
		}

		private void EditAliases()
		{
			// Opens the config window centred at the mouse, or activates it if it is already open,
			// then selects its aliases tab.
			OpenWindowHelper.OpenWindowOrActivate<ConfigWindow>(() => WindowPositionHelper.SetOpenInCenterMouse(new ConfigWindow())).Content.Cast<FrameworkElement>().FindChild<ConfigView>().AliasesTab.IsSelected = true;
			IsOpened = false;
		}

		public IEnumerable<NicknameRoom> GetSelectedPlayers()
		{
			// Unlike GetPlayers, this returns null for a selected alias view model or for no
			// selection.
			return (SelectedObject as IPlayersProvider)?.GetPlayers();
		}

		private bool CheckImport()
		{
			if (importStateProvider.IsManualImportRunning)
			{
				Workflow.Get<IMessageDialogService>().ShowOkDialog(ZenreVex.Properties.MainWindow.YouCantCangePlayerDuringImport);
				return false;
			}

			return true;
		}

		public IEnumerable<NicknameRoom> GetPlayers()
		{
			return SelectedPlayersProvider?.GetPlayers() ?? Enumerable.Empty<NicknameRoom>();
		}

		private void AddAlias(PlayerAlias a)
		{
			// Adds without a duplicate check; UpdateAlias and RemoveAlias match entries by model
			// Id.
			Aliases.Add(new PlayerAliasViewModel(a));
		}

		private void UpdateAlias(PlayerAlias x)
		{
			// An Id with no matching view model is ignored.
			PlayerAliasViewModel vmo = Aliases.FirstOrDefault((PlayerAliasViewModel y) => y.Model.Id == x.Id);
			if (vmo != null)
			{
				vmo.SetModel(x);
			}
		}

		private void RemoveAlias(PlayerAlias x)
		{
			this.Aliases.Remove((PlayerAliasViewModel y) => y.Model.Id == x.Id);
		}
	}
}
