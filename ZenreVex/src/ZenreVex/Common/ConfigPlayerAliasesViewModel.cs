/*
 * Edits the stored list of player aliases through per-alias view models and writes the changes
 * back to the repository in Save. The constructor wraps each stored alias and subscribes to
 * collection changes, so any add or remove sets IsAliasesColectionChanged. Save takes one of two
 * paths. After an add or remove, it adds new aliases, saves dirty ones and deletes stored aliases
 * no longer listed. Otherwise it only saves dirty ones.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using static Common.Workflow;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class ConfigPlayerAliasesViewModel : ObservableObject
    {
        private readonly Repository<PlayerAlias> repository = Get<Repository<PlayerAlias>>();

        /// <summary>
        /// Only OnAliasesCollectionChanged sets this, and nothing here resets it; while true, Save
        /// runs the full add, save and delete pass.
        /// </summary>
        public bool IsAliasesColectionChanged = false;

        /// <summary>The aliases saved, each through its view model; adding or removing one marks the collection changed.</summary>
        public ConfigPlayerAliasesViewModel()
        {
            Aliases = new ObservableCollection<PlayerAliasViewModel>(repository.ListObjects.Select(x => new PlayerAliasViewModel(x)));
            Aliases.CollectionChanged += OnAliasesCollectionChanged;
        }

        private ObservableCollection<PlayerAliasViewModel> aliases;

        public ObservableCollection<PlayerAliasViewModel> Aliases
        {
            get => aliases;
            set
            {
                aliases = value;
                RaisePropertyChanged(nameof(Aliases));
            }
        }

        private PlayerAliasViewModel selectedAlias;

        public PlayerAliasViewModel SelectedAlias
        {
            get => selectedAlias;
            set
            {
                selectedAlias = value;
                RaisePropertyChanged(nameof(SelectedAlias));
            }
        }

        /// <summary>
        /// Each get builds a new command. The new alias gets a generated id and starts dirty and in
        /// name-edit mode, so Save will treat it as new.
        /// </summary>
        public ICommand AddAliasCommand => new RelayCommand(()
            =>
            {
                var model = new PlayerAlias
                {
                    Name = "new name",
                    Id = IdHelper.GenerateUniqueId()
                };

                Aliases.Add(new PlayerAliasViewModel(model)
                {
                    IsNameInEditMode = true,
                    IsDirty = true
                });
            });

        public RelayCommand<PlayerAliasViewModel> RemoveAliasCommand => new RelayCommand<PlayerAliasViewModel>(a => Aliases.RemoveIfExists(a));

        public void Save()
        {
            if (IsAliasesColectionChanged)
            {
                PlayerAlias aliasModel;

                foreach (var aliasVm in Aliases)
                {
                    // An id absent from the repository means the alias was added in this dialog.
                    // It is added, saved and published as MultiEntityCreated, then skips the dirty
                    // check below.
                    if (!repository.Contains(aliasVm.Model.Id))
                    {
                        aliasModel = aliasVm.GetModel();
                        this.repository.AddObject(aliasModel);
                        this.repository.SaveObject(aliasModel);
                        EventAggregator.GetEvent<MultiEntityCreated<PlayerAlias>>().Publish(aliasModel);
                        continue;
                    }

                    if (!aliasVm.IsDirty)
                        continue;

                    repository.SaveObject(aliasVm.GetModel());
                }

                // ToList copies the stored aliases missing from Aliases before any of them is
                // removed, so the repository list is not changed while it is still being
                // enumerated.
                repository.ListObjects.Where(x => !this.Aliases.Any(y => y.Model.Id == x.Id))
                    .ToList().ForEach(i => this.repository.RemoveAndDeleteObject(i));
            }
            else
            {
                // With no add or remove, only edited aliases are saved and nothing is deleted.
                Aliases.Where(x => x.IsDirty).ForEach(a => repository.SaveObject(a.GetModel()));
            }
        }

        private void OnAliasesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsAliasesColectionChanged = true;
        }
    }
}
