using System.Linq;
using Common;
using Common.CompositeEvents;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    public partial class PlayerDialogViewModel
    {
        /// <summary>
        /// The player dialog of a window (its observer is told the player or alias chosen): the aliases, the players
        /// last chosen that the database holds, the first of them selected; it follows the aliases' changes, the
        /// dialog's settings and the players' repository (emptied when the statistics are cleared).
        /// </summary>
        public PlayerDialogViewModel(IPlayerDialogObserver playerDialogObserver)
        {
            _playerDialogObserver = playerDialogObserver;
            _playersRepository = Workflow.Get<PlayersRepository>();
            importStateProvider = Workflow.Get<ImportStateProvider>();
            Aliases = Workflow.Get<Repository<PlayerAlias>>().ListObjects.Select(x => new PlayerAliasViewModel(x)).ToObservableCollection();

            // FirstOrDefault gives the default NicknameRoom when none of the stored players is in
            // the database.
            NicknameRoom lastPlayer = ConfigPlayerDialog.I.LastSelectedPlayers.FirstOrDefault(_playersRepository.ContainsPlayer);
            // Then nothing is selected.
            if (!lastPlayer.Equals(default(NicknameRoom)))
                _selectedObject = lastPlayer;
            // Loaded after the selection is set, so the selected player is left out of the list.
            LoadLastSelectedPlayers();

            var events = Workflow.EventAggregator;
            events.GetEvent<SingletonChanged<ConfigPlayerDialog>>().Subscribe(OnConfigLoad);
            // Clearing the statistics empties the list, and a repository reload rebuilds it.
            events.GetEvent<StatisticsCleared>().Subscribe(ClearLastSelectedPlayers);
            events.GetEvent<PlayersrRepositoryReloaded>().Subscribe(ReloadLastSelectedPlayers);
            // Alias create, save and delete events keep Aliases in step with the repository.
            events.GetEvent<MultiEntityCreated<PlayerAlias>>().Subscribe(AddAlias);
            events.GetEvent<MultiEntitySaved<PlayerAlias>>().Subscribe(UpdateAlias);
            events.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(RemoveAlias);
        }
    }
}
