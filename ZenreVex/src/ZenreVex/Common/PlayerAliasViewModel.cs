/*
 * Exposes one alias's players as an observable, de-duplicated collection with a count and a title,
 * and tracks edits through IsDirty. SetModel copies the distinct players in and hooks two
 * collection handlers. One keeps PlayersCount in step, and the other marks the alias dirty.
 * GetModel writes the distinct players back to the model. AddPlayerCommand appends a player chosen
 * in the search dialog.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;
using Common;
using System.Collections.Specialized;
using System.Windows.Input;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    public partial class PlayerAliasViewModel : MultiEntityViewModel<PlayerAlias>
    {
        public override void SetModel(PlayerAlias model)
        {
            base.SetModel(model);
            // The collection is filled before any handler is attached, so loading a model neither
            // changes the count through events nor sets IsDirty.
            IsSettingModel = true;

            Players = new ObservableCollection<NicknameRoom>(model.Players.Distinct());
            PlayersCount = Players.Count;

            // The count handler is attached first, so PlayersCount is already updated when the
            // dirty handler runs.
            Players.CollectionChanged += OnPlayersCollectionChanged_;
            Players.CollectionChanged += OnPlayersCollectionChanged;
            IsSettingModel = false;
        }

        public override PlayerAlias GetModel(PlayerAlias model)
        {
            base.GetModel(model);

            // Distinct also drops duplicates added after loading, such as the same player picked
            // twice in the search dialog.
            model.Players = Players.Distinct().ToList();
            return model;
        }

        private ObservableCollection<NicknameRoom> players;

        public ObservableCollection<NicknameRoom> Players
        {
            get => players;
            set
            {
                players = value;
                RaisePropertyChanged(nameof(Players));
            }
        }

        private int playersCount;

        public int PlayersCount
        {
            get => playersCount;
            set
            {
                playersCount = value;
                RaisePropertyChanged(nameof(PlayersCount));
            }
        }

        private string title;

        public string Title
        {
            get => title;
            set
            {
                title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        private bool isNameInEditMode;

        public bool IsNameInEditMode
        {
            get => isNameInEditMode;
            set
            {
                isNameInEditMode = value;
                RaisePropertyChanged(nameof(IsNameInEditMode));
            }
        }

        public ICommand AddPlayerCommand => new RelayCommand(() =>
        {
            var result = SearchPlayerService.ShowSearchPlayerDialog();

            // A null result adds nothing.
            if (result == null)
                return;

            Players.Add(result.Value);
        });

        public override string ToString()
        {
            // Example: name "new name" with 3 players gives "new name (3)".
            return $"{Name} ({PlayersCount})";
        }

        /// <summary>
        /// Title is rebuilt when the name or the count changes, but only a name change sets IsDirty
        /// here; player list edits set it through OnPlayersCollectionChanged.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(PlayerAlias.Name)
               || e.PropertyName == nameof(PlayersCount))
            {
                Title = ToString();
            }

            if (e.PropertyName == nameof(PlayerAlias.Name))
                IsDirty = true;
        }

        private void OnPlayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;
        }

        private void OnPlayersCollectionChanged_(object sender, NotifyCollectionChangedEventArgs e)
        {
            PlayersCount = Players.Count;
        }
    }
}
