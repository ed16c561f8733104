/*
 * Keeps the editable state of a popup: its list of stat pages shown as tabs, which page is
 * selected, where the tab strip sits and the background. SetModel loads a Popup into these
 * properties and GetModel writes them back into one. Adding, pasting, mass-cloning and removing
 * tabs all go through InsertStatPage and RemoveStatPage. Those two methods push the inverse action
 * onto TabsUndoRedoManager and attach or detach each page's Selected and Unselected handlers.
 * IsTabsBottom and IsTabsVertical are mutually exclusive flags, and setting either one also
 * recomputes TabsPlacement.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
    public partial class PopupViewModel : ViewModelBase<Popup>, IParent, IMultipleFiltersContainer, IMassCloneable
    {
        private ObservableCollection<StatPageViewModel> statPages;
        private StatPageViewModel selectedStatPage;
        private bool isRootPopup;
        private bool isUnableToSelectStatPage;
        private PopupTabsPlacement tabsPlacement;
        private bool isSmallerTabs;
        private string background;
        private ColorPickerViewModel backgroundColorPicker;
        private bool isTabsVertical;
        private bool isTabsBottom;

        /// <summary>
        /// Records only tab-list changes (inserts and removals); each StatPageViewModel is built
        /// with its own separate UndoRedoManager for edits inside the page.
        /// </summary>
        public UndoRedoManager TabsUndoRedoManager;

        public bool IsRootPopup
        {
            get { return isRootPopup; }
            set { isRootPopup = value; }
        }

        public override void SetModel(Popup model)
        {
            // While this flag is set, SelectedStatPage still raises its change event but skips the
            // forced garbage collection, so loading a model does not trigger one.
            isUnableToSelectStatPage = true;

            StatPages = model.StatPages.ToObservableCollection(x => new StatPageViewModel(x, new UndoRedoManager(), this));

            // Null when the model has no pages; otherwise the setter also marks the first page
            // IsSelected.
            SelectedStatPage = StatPages.FirstOrDefault();
            Background = model.Background;
            BackgroundColorPicker.SelectedColor = model.Background;
            IsSmallerTabs = model.IsSmallerTabsSize;
            // TabsPlacement is not copied from the model but derived through the two flags. For
            // LeftTop, IsTabsBottom=false first sets TopLeft, then IsTabsVertical=true sets
            // LeftTop. Any placement other than BottomLeft or LeftTop ends as TopLeft.
            IsTabsBottom = model.TabsPlacement == PopupTabsPlacement.BottomLeft;
            IsTabsVertical = model.TabsPlacement == PopupTabsPlacement.LeftTop;
            isUnableToSelectStatPage = false;
        }

        public override Popup GetModel(Popup model)
        {
            // Writes into and returns the caller's instance; StatPages is replaced with a fresh
            // list built from each page's GetModel.
            model.Background = Background;
            model.IsSmallerTabsSize = IsSmallerTabs;
            model.TabsPlacement = TabsPlacement;
            model.StatPages = StatPages.Select(x => x.GetModel()).ToList();
            return model;
        }

        public ObservableCollection<StatPageViewModel> StatPages
        {
            get { return statPages; }
            set
            {
                statPages = value;
                RaisePropertyChanged("StatPages");
            }
        }

        public StatPageViewModel FirstStatPage
        {
            get
            {
                return StatPages.FirstOrDefault();
            }
        }

        public StatPageViewModel SelectedStatPage
        {
            get
            {
                return selectedStatPage;
            }
            set
            {
                // Worked out before the field changes: collection only happens on a real switch to
                // a different page outside SetModel, while the change event below is raised every
                // time.
                bool raisePropertyChanged = !isUnableToSelectStatPage && value != selectedStatPage;
                selectedStatPage = value;
                // Keeps the page's own flag in step; the check avoids setting it again when the
                // page is already selected, for example when this setter runs from that page's
                // Selected handler.
                if (value != null && !value.IsSelected)
                {
                    value.IsSelected = true;
                }
                RaisePropertyChanged("SelectedStatPage");
                if (raisePropertyChanged)
                {
                    GCHelper.CollectAndLog();
                }
            }
        }

        public PopupTabsPlacement TabsPlacement
        {
            get
            {
                return tabsPlacement;
            }
            set
            {
                tabsPlacement = value;
                RaisePropertyChanged("TabsPlacement");
            }
        }

        public bool IsSmallerTabs
        {
            get
            {
                return isSmallerTabs;
            }
            set
            {
                isSmallerTabs = value;
                RaisePropertyChanged("IsSmallerTabs");
            }
        }

        public string Background
        {
            get 
            { 
                return background; 
            }
            set 
            {
                background = value;
                RaisePropertyChanged("Background");
            }
        }

        public ColorPickerViewModel BackgroundColorPicker
        {
            get { return backgroundColorPicker; }
            set
            {
                backgroundColorPicker = value;
                RaisePropertyChanged("BackgroundColorPicker");
            }
        }

        /// <summary>
        /// Vertical and bottom tabs exclude each other. Clearing vertical falls back to TopLeft
        /// only if bottom is not set, so turning bottom on (which clears vertical first) keeps
        /// BottomLeft.
        /// </summary>
        public bool IsTabsVertical
        {
            get
            {
                return isTabsVertical;
            }
            set
            {
                isTabsVertical = value;
                if (value)
                {
                    IsTabsBottom = false;
                    TabsPlacement = PopupTabsPlacement.LeftTop;
                }
                else if (!IsTabsBottom)
                {
                    TabsPlacement = PopupTabsPlacement.TopLeft;
                }
                RaisePropertyChanged("IsTabsVertical");
            }
        }
        
        public bool IsTabsBottom
        {
            get
            {
                return isTabsBottom;
            }
            set
            {
                isTabsBottom = value;
                if (value)
                {
                    IsTabsVertical = false;
                    TabsPlacement = PopupTabsPlacement.BottomLeft;
                }
                else if (!IsTabsVertical)
                {
                    TabsPlacement = PopupTabsPlacement.TopLeft;
                }
                RaisePropertyChanged("IsTabsBottom");
            }
        }

        public ICommand AddNewTabCommand { get; set; }
        public RelayCommand<StatPageViewModel> RemoveTabCommand { get; set; }
        public RelayCommand<StatPageViewModel> PasteCommand { get; set; }
        /// <summary>
        /// A new command is built on every read; it can run only for a page that reports at least
        /// one filter id.
        /// </summary>
        public RelayCommand<StatPageViewModel> MassClonePageCommand
        {
            get
            {
                return new RelayCommand<StatPageViewModel>(MassClonePage, 
                    x => x != null && x.GetFilterIds().Any());
            }
        }

        /// <summary>
        /// Built on each read around whatever TabsUndoRedoManager holds at that moment.
        /// </summary>
        public ICommand TabsUndoCommand => new RelayCommand(TabsUndoRedoManager.Undo, ()=>TabsUndoRedoManager.HasUndoOperations);

        public ICommand TabsRedoCommand => new RelayCommand(TabsUndoRedoManager.Redo, () => TabsUndoRedoManager.HasRedoOperations);
        public RelayCommand<PopupTabsPlacement> SwitchTabsPlacementCommand
        {
            get
            {
                // Disabled for the placement already in use, so picking the current one does
                // nothing.
                return new RelayCommand<PopupTabsPlacement>(SwitchTabsPlacementExecute,
                    a => TabsPlacement != a);
            }
        }


        private void AddCommands()
        {
            AddNewTabCommand = new RelayCommand(AddNewTab);
            RemoveTabCommand = new RelayCommand<StatPageViewModel>(RemoveTab);
            PasteCommand = new RelayCommand<StatPageViewModel>(Paste, CanPaste);
        }

        /// <summary>
        /// The flag setters then settle TabsPlacement again. From LeftTop to TopLeft:
        /// IsTabsBottom=false leaves it, because vertical is still set, then IsTabsVertical=false
        /// sets TopLeft.
        /// </summary>
        public void SwitchTabsPlacementExecute(PopupTabsPlacement placement)
        {
            TabsPlacement = placement;

            IsTabsBottom = placement == PopupTabsPlacement.BottomLeft;
            IsTabsVertical = placement == PopupTabsPlacement.LeftTop;
        }

        private bool CanPaste(StatPageViewModel item)
        {
            // Ignores the target page; paste is possible whenever the buffer holds a stat page.
            return Buffer.GetData<StatPageViewModel>() != null;
        }

        private void Paste(StatPageViewModel source)
        {
            // The new page wraps a clone of the buffered page's model and gets a fresh undo
            // manager, so it is not the buffered view model itself.
            StatPageViewModel newStatPage = new StatPageViewModel(Buffer.GetData<StatPageViewModel>().GetModel().Clone(),
                 new UndoRedoManager(), this);
            
            // Pastes in front of the target page; with no target, or one no longer in the list,
            // the page is appended.
            int insertIndex = source != null ? StatPages.IndexOf(source) : StatPages.Count;
            if (insertIndex < 0) insertIndex = StatPages.Count;

            InsertStatPage(insertIndex, newStatPage);
        }

        private void AddNewTab()
        {
            // Groups the insert and the selection under one tab-undo entry.
            using (new UndoTransaction(TabsUndoRedoManager, "AddNewTab"))
            {
                StatPageViewModel newStatPage = new StatPageViewModel(new StatPage() { Title = "New tab" }, 
                    new UndoRedoManager(), this);
                AddStatPage(newStatPage);
                // Set after AddStatPage so the Selected handler wired in InsertStatPage is already
                // attached.
                newStatPage.IsSelected = true;
            }
        }

        private void RemoveTab(StatPageViewModel source)
        {
            using (new UndoTransaction(TabsUndoRedoManager, "RemoveTab"))
            {
                // Selects the page that moves into the removed slot, else the one before it.
                // Removing C from A,B,C selects B (index 1); removing the only page selects none;
                // a page not in the list changes nothing.
                int index = StatPages.IndexOf(source);

                if (index >= 0)
                {
                    RemoveStatPage(source);
                    if (StatPages.Count > index)
                    {
                        StatPages[index].IsSelected = true;
                        return;
                    }
                    if (index > 0)
                    {
                        StatPages[index - 1].IsSelected = true;
                    }
                }
            }
        }

        private void MassClonePage(StatPageViewModel statPageViewModel)
        {
            // The dialog gets the page's filter ids without zeros or duplicates; a null result
            // means it was cancelled.
            MassCloneDialogResult dialogResult = Workflow.Get<IMassCloneDialogService>()
                .ShowDialog(statPageViewModel.GetFilterIds().NotEqual(0).Distinct().ToList());

            if (dialogResult == null) return;

            MassCloneHelper massCloneHelper = new MassCloneHelper();
            StatPageViewModel newStatPage = new StatPageViewModel(new StatPage()
            {
                Title = statPageViewModel.Title
            }, new UndoRedoManager(), this)
            { IsSelected = true };

            // One MassCloneHelper is shared by all items of the page, and every clone is added to
            // the new page, which already exists as their parent.
            statPageViewModel.StatPageItems
                .Select(x => x.MassClone(dialogResult, newStatPage, massCloneHelper)).Cast<StatPageItemViewModel>()
                .ForEach(x => newStatPage.AddItem(x, true));

            // The copy is appended after all tabs; it was created with IsSelected set, so
            // InsertStatPage makes it the selected page.
            AddStatPage(newStatPage);
        }

        public void AddStatPage(StatPageViewModel statPage)
        {
            InsertStatPage(StatPages.Count, statPage);
        }

        public void InsertStatPage(int index, StatPageViewModel statPage)
        {
            // The undo step is pushed before the change. Its inverse, RemoveStatPage, pushes an
            // insert in turn, so undo and redo can alternate.
            TabsUndoRedoManager.Push(x => x.RemoveStatPage(statPage), this, "InsertStatPage");

            StatPages.Insert(index, statPage);
            // RemoveStatPage detaches these handlers, so a removed page no longer drives
            // SelectedStatPage.
            statPage.Selected += SetSelectedStatPage;
            statPage.Unselected += UnselectStatPage;
            if (statPage.IsSelected)
            {
                SelectedStatPage = statPage;
            }
            statPage.Parent = this;
        }

        public void RemoveStatPage(StatPageViewModel statPage)
        {
            // The position is taken before removal so that undo reinserts the page where it was.
            int index = StatPages.IndexOf(statPage);
            TabsUndoRedoManager.Push(x => x.InsertStatPage(index, statPage), this, "RemoveStatPage");

            StatPages.Remove(statPage);
            statPage.Selected -= SetSelectedStatPage;
            statPage.Unselected -= UnselectStatPage;
        }

        /// <summary>
        /// Room reserved for the tab strip: top tabs take 35, or 20 when smaller, and vertical tabs
        /// take 50 on the left. Every other placement, including BottomLeft, takes 50 at the
        /// bottom.
        /// </summary>
        public Thickness GetNonWorkingAreaThickness()
        {
            switch (TabsPlacement)
            {
                case PopupTabsPlacement.TopLeft:
                    if (IsSmallerTabs)
                    {
                        return new Thickness(2, 20, 2, 2);
                    }
                    return new Thickness(2, 35, 2, 2);
                case PopupTabsPlacement.LeftTop:
                    return new Thickness(50, 2, 2, 2);
            }
            return new Thickness(2, 2, 2, 50);
        }

        private void UnselectStatPage(StatPageViewModel statPage)
        {
            // a tab clicked is selected before the one it replaces is unselected: only the selected page's unselection
            // leaves the popup without one
            if (SelectedStatPage == statPage)
                SelectedStatPage = null;
        }

        private void SetSelectedStatPage(StatPageViewModel statPage)
        {
            SelectedStatPage = statPage;
        }

        public IEnumerable<object> GetChildren()
        {
            return StatPages;
        }


        /// <summary>
        /// Concatenates every page's ids as they come, so zeros and repeats can appear.
        /// </summary>
        public IEnumerable<int> GetFilterIds()
        {
            return StatPages.SelectMany(x => x.GetFilterIds());
        }

        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            return StatPages.SelectMany(x => x.GetAllFilterContainers());
        }

        /// <summary>
        /// Builds a new popup from an empty model and appends a mass-cloned copy of each page, in
        /// order, with the new popup as their parent.
        /// </summary>
        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            PopupViewModel newPopup = new PopupViewModel(new Popup(), parent);
            StatPages.ForEach(x => newPopup.AddStatPage((StatPageViewModel)(object)x.MassClone(dialogResult, newPopup, massCloneHelper)));
            return newPopup;
        }

        /// <summary>
        /// Goes through the property so the change notification is raised.
        /// </summary>
        private void SetBackground(string value)
        {
            Background = value;
        }
    }
}
