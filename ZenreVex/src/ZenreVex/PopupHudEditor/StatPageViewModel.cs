/*
 * View model for one page of the popup HUD editor. It holds the page title and its items (tabs,
 * notes, hands, tables and preflop diagrams), and it converts them to and from a StatPage model
 * through SetModel and GetModel. Items enter and leave only through InsertItem and RemoveItem.
 * Each of those pushes its inverse onto the UndoRedoManager and wires the item's selection events
 * and a table's cell-focus events into handlers. Those handlers keep selectedItems,
 * SelectedStatPageItem and the FocusedElement/FocusedCell/FocusedStatsTable chain in step.
 * OnSelectionInitiated handles Ctrl/Shift mouse selection with isMultipleSelection raised, so
 * those handlers do not touch selectedItems while it runs. Clearing selection always starts at the
 * root page and descends into the active tab of nested popups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;
using Buffer = ZenreVex.Common.Buffer;
using Keyboard = System.Windows.Input.Keyboard;

namespace ZenreVex.PopupHudEditor
{
   public partial class StatPageViewModel : ViewModelBase<ZenreVex.Model.StatPage>, IDropReceiver<DragInfo>, IUndoRedoScope, IFocusable, ISelectionScope, IParent, IAddTable, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope, IDoubleClickObserver
   {
      #region Private Members

      /// <summary>
      /// Receives the inverse actions pushed by InsertItem and RemoveItem and scopes bulk edits in
      /// UndoTransaction; it is also passed to every item view model this page creates, so their
      /// edits share one history.
      /// </summary>
      private UndoRedoManager undoRedoManager;

      /// <summary>
      /// Every currently selected element of this page, page items and table cells alike. The item
      /// handlers and the mouse-selection code add to it, UnselectAllAndChilds empties it, and
      /// OnSelectedItemsChanged and GetSelectedDisplayOptionsProviders read it.
      /// </summary>
      private ObservableCollection<ISelectable> selectedItems;

      /// <summary>
      /// заполняется перед началом выделения. Хранит ячейку, с которой мы начали выделять
      /// ячейки в таблице.
      /// </summary>
      private StatsTableCellViewModel firstSelectedCell;
      /// <summary>
      /// True only while OnSelectionInitiated runs. While it is set, OnItemSelected,
      /// OnItemUnselected and OnGotCellFocus leave selectedItems alone, so that method alone
      /// decides what the list holds.
      /// </summary>
      private bool isMultipleSelection;

      /// <summary>
      /// Static, so one instance is shared by every page; it is created in the static constructor.
      /// It becomes SelectedPropertiesProvider when two or more display-option holders are
      /// selected, and its options feed the mass apply and replace commands.
      /// </summary>
      public static DefaultDisplayOptionsProvider DefaultDisplayOptionsProvider;

      #endregion

      #region Public Properties

      /// <summary>
      /// Менеджер Анду Редо.
      /// </summary>
      public UndoRedoManager UndoRedoManager
      {
         get
         {
            return undoRedoManager;
         }
         set
         {
            undoRedoManager = value;
         }
      }

      #endregion

      #region CommonMembersRegion

      private string title;

      /// <summary>
      /// Коллекция блоков данных для статпейджа.
      /// </summary>
      private ObservableCollection<StatPageItemViewModel> _statPageItems;

      /// <summary>
      /// Центр видимой области страницы.
      /// </summary>
      private Point visibleAreaCenter;

      /// <summary>
      /// Таблица, которая была выделена последней.
      /// </summary>
      private StatsTableViewModel selectedStatsTable;

      /// <summary>
      /// Table that holds the focused cell. The FocusedCell setter keeps it in step, and Shift/Ctrl
      /// selection also sets it directly.
      /// </summary>
      private StatsTableViewModel focusedStatsTable;

      /// <summary>
      /// Last page item that raised Selected; OnItemUnselected clears it only when that same item
      /// unselects.
      /// </summary>
      private StatPageItemViewModel selectedStatPageItem;

      /// <summary>
      /// В этом свойстве должен уложиться Display Options.
      /// Может укладываться и другие объекты, если это много ячеек или целый контейнер заметок.
      /// Это делается, чтобы иметь общую точку входа по конфигурированию любых объектов попапа.
      /// </summary>
      private object selectedPropertiesProvider;

      /// <summary>
      /// Current focus target of the page; a table cell while a cell is focused, otherwise any
      /// other focusable element or null.
      /// </summary>
      private IFocusable focusedElement;
      private StatsTableCellViewModel focusedCell;

      private bool isSelected;
      private bool wantsReceiveItem;

      public event Action<StatPageViewModel> Selected;

      public event Action<StatPageViewModel> Unselected;

      /// <summary>
      /// Copies the title and wraps each model item through the factory with this page as parent.
      /// Items are appended with pushUndo false, so loading creates no undo entries; they are
      /// appended to whatever StatPageItems already holds.
      /// </summary>
      public override void SetModel(ZenreVex.Model.StatPage model)
      {
         Title = model.Title;
         model.StatPageItems.Select(x => StatPageItemViewModelFactory.GetViewModel(x, UndoRedoManager, this)).ForEach(x => AddItem(x, false));
      }

      /// <summary>
      /// Writes into the given model instance rather than a new one, replaces its item list with
      /// fresh models from each item in current order, and returns that same instance.
      /// </summary>
      public override StatPage GetModel(StatPage model)
      {
         model.Title = Title;
         model.StatPageItems = StatPageItems.Select(x => x.GetModel()).ToList();
         return model;
      }

      /// <summary>
      /// Заголовок страницы статов.
      /// </summary>
      public string Title
      {
         get
         {
            return title;
         }
         set
         {
            title = value;
            RaisePropertyChanged("Title");
         }
      }

      /// <summary>
      /// Коллекция блоков данных для статпейджа.
      /// </summary>
      public ObservableCollection<StatPageItemViewModel> StatPageItems
      {
         get
         {
            return _statPageItems;
         }
         set
         {
            _statPageItems = value;
            RaisePropertyChanged("StatPageItems");
         }
      }

      /// <summary>
      /// Первый page item для выравнивания.
      /// </summary>
      public StatPageItemViewModel FirstItem => StatPageItems.FirstOrDefault();

      /// <summary>
      /// Центр видимой области страницы.
      /// </summary>
      public Point VisibleAreaCenter
      {
         get
         {
            return visibleAreaCenter;
         }
         set
         {
            visibleAreaCenter = value;
            RaisePropertyChanged("VisibleAreaCenter");
         }
      }

      /// <summary>
      /// Таблица, которая была выделена последней.
      /// </summary>
      public StatsTableViewModel SelectedStatsTable
      {
         get
         {
            return selectedStatsTable;
         }
         set
         {
            selectedStatsTable = value;
            RaisePropertyChanged("SelectedStatsTable");
         }
      }

      /// <summary>
      /// Besides the FocusedCell setter, OnSelectionInitiated sets this when a cell is clicked with
      /// Shift or Ctrl, so it can name a table even when no cell has focus.
      /// </summary>
      public StatsTableViewModel FocusedStatsTable
      {
         get
         {
            return focusedStatsTable;
         }
         set
         {
            focusedStatsTable = value;
            RaisePropertyChanged("FocusedStatsTable");
         }
      }

      public StatPageItemViewModel SelectedStatPageItem
      {
         get
         {
            return selectedStatPageItem;
         }
         set
         {
            selectedStatPageItem = value;
            RaisePropertyChanged("SelectedStatPageItem");
         }
      }

      /// <summary>
      /// В этом свойстве должен уложиться Display Options.
      /// Может укладываться и другие объекты, если это много ячеек или целый контейнер заметок.
      /// Это делается, чтобы иметь общую точку входа по конфигурированию любых объектов попапа.
      /// </summary>
      public object SelectedPropertiesProvider
      {
         get
         {
            return selectedPropertiesProvider;
         }
         set
         {
            selectedPropertiesProvider = value;
            RaisePropertyChanged("SelectedPropertiesProvider");
         }
      }

      /// <summary>
      /// Реализация IDropReceiver.
      /// </summary>
      public bool WantsReceiveItem
      {
         get
         {
            return wantsReceiveItem;
         }
         set
         {
            wantsReceiveItem = value;
            RaisePropertyChanged("WantsReceiveItem");
         }
      }

      /// <summary>
      /// The setter updates FocusedCell only when the reference actually changes. Null clears the
      /// cell, a table cell becomes the focused cell, and any other focusable leaves FocusedCell as
      /// it was. PropertyChanged is raised even when the value is unchanged.
      /// </summary>
      public IFocusable FocusedElement
      {
         get
         {
            return focusedElement;
         }
         set
         {
            bool changed = focusedElement != value;
            focusedElement = value;

            if (changed)
            {
               if (value == null)
               {
                  FocusedCell = null;
               }
               else if (value is StatsTableCellViewModel)
               {
                  FocusedCell = (StatsTableCellViewModel)value;
               }
            }
            RaisePropertyChanged("FocusedElement");
         }
      }

      /// <summary>
      /// The setter derives FocusedStatsTable from the cell's ParentTable, or sets it to null with
      /// a null cell, so the cell and its table never disagree.
      /// </summary>
      public StatsTableCellViewModel FocusedCell
      {
         get
         {
            return focusedCell;
         }
         set
         {
            focusedCell = value;
            if (value != null)
            {
               FocusedStatsTable = value.ParentTable;
            }
            else
            {
               FocusedStatsTable = null;
            }
            RaisePropertyChanged("FocusedCell");
         }
      }

      /// <summary>
      /// Selected or Unselected is raised only on a real transition; setting the same value again
      /// only re-raises PropertyChanged.
      /// </summary>
      public bool IsSelected
      {
         get
         {
            return isSelected;
         }
         set
         {
            if (isSelected != value)
            {
               isSelected = value;
               if (value)
               {
                  Selected(this);
               }
               else
               {
                  Unselected(this);
               }
            }
            else
            {
               isSelected = value;
            }
            RaisePropertyChanged("IsSelected");
         }
      }

      /// <summary>
      /// Alias of IsSelected, so focusing the page through IFocusable selects it.
      /// </summary>
      public bool IsFocused
      {
         get
         {
            return IsSelected;
         }
         set
         {
            IsSelected = value;
         }
      }

      /// <summary>
      /// Switched on by RenameCommand so the view shows the title as editable.
      /// </summary>
      private bool isHeaderInEditMode;
      public bool IsHeaderInEditMode
      {
         get
         {
            return isHeaderInEditMode;
         }
         set
         {
            isHeaderInEditMode = value;
            RaisePropertyChanged("IsHeaderInEditMode");
         }
      }

      private AddTableDialogViewModel addTableDialog;
      public AddTableDialogViewModel AddTableDialog
      {
         get { return addTableDialog; }
         set
         {
            addTableDialog = value;
            RaisePropertyChanged("AddTableDialog");
         }
      }

      /// <summary>
      /// Point where the context menu opened; AddTable places new tables there.
      /// </summary>
      private Point contextMenuOpenPoint;
      public Point ContextMenuOpenPoint
      {
         get { return contextMenuOpenPoint; }
         set
         {
            contextMenuOpenPoint = value;
            RaisePropertyChanged("ContextMenuOpenPoint");
         }
      }

      /// <summary>
      /// Recomputed from the item count by OnStatPageItemsChanged.
      /// </summary>
      private bool isItemsCollectionEmpty;
      public bool IsItemsCollectionEmpty
      {
         get { return isItemsCollectionEmpty; }
         set
         {
            isItemsCollectionEmpty = value;
            RaisePropertyChanged("IsItemsCollectionEmpty");
         }
      }

      #endregion

      /// <summary>
      /// Walks up the view-model tree on every read; it can be null when the page has no editor
      /// above it, which RemoveItem checks for.
      /// </summary>
      public EditorViewModel Editor
      {
         get
         {
            return ViewModelTreeHelper.FindParent<EditorViewModel>(this);
         }
      }

      /// <summary>
      /// The page's parent is cast to PopupViewModel; the page counts as inner when that popup
      /// itself sits inside a page item, i.e. a tabs container placed on another page. Inner pages
      /// ignore Delete, mouse selection and double click.
      /// </summary>
      public bool IsInnerStatPage
      {
         get
         {
            return Parent.Cast<PopupViewModel>().Parent is StatPageItemViewModel;
         }
      }

      #region Команды

      /// <summary>
      /// Commands that take a Point place the new item's top-left corner there. The parameterless
      /// "InCenter" variants shift VisibleAreaCenter by half the item size so that the item ends up
      /// centered in view.
      /// </summary>
      public RelayCommand<Point> AddNotesContainerCommands { get; set; }
      public RelayCommand<Point> AddPreflopDiagramCommand { get; set; }
      public RelayCommand<Point> AddHandsContainerCommand { get; set; }
      public RelayCommand<Point> AddTabsCommand { get; set; }
      public RelayCommand<CreateTableCommandParameter> CreateTableCommand { get; set; }
      public RelayCommand<CreateTableCommandParameter> CreateTableInCenterCommand { get; set; }
      public RelayCommand AddTabsInCenterCommand { get; set; }
      public RelayCommand AddNotesContainerInCenterCommand { get; set; }
      public RelayCommand AddPreflopDiagramInCenterCommand { get; set; }
      public RelayCommand AddHandsContainerInCenterCommand { get; set; }
      public RelayCommand<StatPageItemViewModel> DeleteItemCommand { get; set; }
      public ICommand DeleleSelectedItemsCommand { get; set; }
      public ICommand CopySelectedItemsCommand { get; set; }
      public RelayCommand MassApplyDisplayOptionsCommand { get; set; }
      public RelayCommand MassReplaceDisplayOptionsCommand { get; set; }
      public ICommand CopyPageCommand { get; set; }
      public RelayCommand<Point> PasteCommand { get; set; }
      /// <summary>
      /// A new command object is built on every read; it only switches the header into edit mode.
      /// </summary>
      public ICommand RenameCommand
      {
         get
         {
            return new RelayCommand(() => IsHeaderInEditMode = true);
         }
      }

      /// <summary>
      /// Built on every read; enabled through MassCloneCanExec.
      /// </summary>
      public ICommand MassCloneCommand
      {
         get { return new RelayCommand(MassCloneExec, MassCloneCanExec); }
      }
      #endregion

      #region SomeMethods

      /// <summary>
      /// Has to run before any command property is used. Each add command first clears selection
      /// tree-wide through UnselectAllAndAddItem, then selects the new item, so the new item ends
      /// up as the only selected element.
      /// </summary>
      private void InitializeCommands()
      {
         // Tabs get a fixed 800x600 box holding a fresh popup with one tab from CreateTabs.
         AddTabsCommand = new RelayCommand<Point>(point => UnselectAllAndAddItem(new StatPageItemViewModel(new StatPageItem
         {
            Bounds = new Rect(point.X, point.Y, 800d, 600d)
         }, CreateTabs(), UndoRedoManager, this)).IsSelected = true);
         // Shifting by (-400, -300) is half of 800x600; for example, a center of (1000, 700) gives
         // a top-left of (600, 400).
         AddTabsInCenterCommand = new RelayCommand(() => AddTabsCommand.Execute(VisibleAreaCenter.Shift(-400d, -300d)));
         // Notes containers are 400x300 and have no undo manager passed to their content.
         AddNotesContainerCommands = new RelayCommand<Point>(point => UnselectAllAndAddItem(new StatPageItemViewModel(new StatPageItem
         {
            Bounds = new Rect(point.X, point.Y, 400d, 300d)
         }, new NotesContainerViewModel(new NotesContainer(), null), UndoRedoManager, this)).IsSelected = true);
         // Half of 400x300; a center of (500, 400) puts the box at (300, 250).
         AddNotesContainerInCenterCommand = new RelayCommand(() => AddNotesContainerCommands.Execute(VisibleAreaCenter.Shift(-200d, -150d)));
         // Only the position comes from the parameter; width and height stay NaN instead of a
         // fixed size, and the table gets the requested columns and rows.
         CreateTableCommand = new RelayCommand<CreateTableCommandParameter>(parameter => UnselectAllAndAddItem(new StatsTablePageItemViewModel(new StatPageItem { Bounds = new Rect(parameter.Point.X, parameter.Point.Y, double.NaN, double.NaN) }, new StatsTableViewModel(new StatsTable(parameter.TableSize.Columns, parameter.TableSize.Rows), UndoRedoManager), UndoRedoManager, this)).IsSelected = true);
         CreateTableInCenterCommand = new RelayCommand<CreateTableCommandParameter>(CreateTableInCenterExecute);
         // The diagram size is taken from the size id of the last diagram created, as stored in
         // ConfigPreflopDiagram.
         AddPreflopDiagramCommand = new RelayCommand<Point>(point => UnselectAllAndAddItem(
            new PreflopDiagramPageItemViewModel(
               new StatPageItem
               {
                  Bounds = new Rect(point.X, point.Y, double.NaN, double.NaN),
               },
               new PreflopDiagramViewModel(
                  new PreflopDiagramOptions
                  {
                     SizeId = ConfigPreflopDiagram.I.LastCreatedDiagramSizeId
                  },
                  UndoRedoManager
               ),
               UndoRedoManager,
               this)).IsSelected = true);
         // Centers the diagram by shifting half its edge on both axes; for example, an edge of 300
         // shifts the point by (-150, -150).
         AddPreflopDiagramInCenterCommand = new RelayCommand(() => AddPreflopDiagramCommand.Execute(
            VisibleAreaCenter.Shift(
               -PreflopDiagramAllowedSizes.GetPreflopDiagramSize(ConfigPreflopDiagram.I.LastCreatedDiagramSizeId).Edge / 2,
               -PreflopDiagramAllowedSizes.GetPreflopDiagramSize(ConfigPreflopDiagram.I.LastCreatedDiagramSizeId).Edge / 2)));
         // Hands containers use a 600x600 box.
         AddHandsContainerCommand = new RelayCommand<Point>(point => UnselectAllAndAddItem(new StatPageItemViewModel(new StatPageItem
         {
            Bounds = new Rect(point.X, point.Y, 600d, 600d)
         }, new HandsContainerViewModel(new HandsContainer(), UndoRedoManager), UndoRedoManager, this)).IsSelected = true);
         // Half of 600x600, so a center of (900, 600) gives (600, 300).
         AddHandsContainerInCenterCommand = new RelayCommand(() => AddHandsContainerCommand.Execute(VisibleAreaCenter.Shift(-300d, -300d)));
         // Enabled only for a non-null item while at most one top-level item is selected; larger
         // selections go through DeleleSelectedItemsCommand.
         DeleteItemCommand = new RelayCommand<StatPageItemViewModel>(RemoveItem, (item) => item != null && StatPageItems.Count(x => x.IsSelected) <= 1);
         DeleleSelectedItemsCommand = new RelayCommand(DeleteSelectedItemsExecute, DeleteSelectedItemsCanExecute);
         CopySelectedItemsCommand = new RelayCommand(CopySelectedItemsExecute, CopySelectedItemsCanExecute);
         // Both mass commands are enabled only when HasMultipleSelection reports more than one
         // selected element.
         MassApplyDisplayOptionsCommand = new RelayCommand(() => MassApplyDisplayOptionsExecute(), HasMultipleSelection);
         MassReplaceDisplayOptionsCommand = new RelayCommand(() => MassReplaceDisplayOptionsExecute(), HasMultipleSelection);
         // Stores the page itself, while PasteCommand only accepts a list of items, so a copied
         // page is not pasted by this page.
         CopyPageCommand = new RelayCommand(() => Buffer.SetData(this));
         // Enabled only while the buffer holds a List<StatPageItemViewModel>, as stored by
         // CopySelectedItemsCommand.
         PasteCommand = new RelayCommand<Point>((point) => PasteExecute(point), (point) => Buffer.HasData<List<StatPageItemViewModel>>());
      }

      /// <summary>
      /// One transaction, so a single undo restores everything. GetAllItems also reaches items on
      /// the active tabs of nested pages, and each item is removed by the page that owns it, so
      /// each undo entry lands on the right page. ToList snapshots the matches before anything is
      /// removed.
      /// </summary>
      private void DeleteSelectedItemsExecute()
      {
         using (UndoTransaction transaction = new UndoTransaction(UndoRedoManager, "StatPageViewModel.DeleteSelectedItemsExecute"))
         {
            GetAllItems().Where((item) => item.IsSelected).ToList().ForEach((item) => ViewModelTreeHelper.FindParent<StatPageViewModel>(item).RemoveItem(item));
            // Runs after the removals, so only tables that are still present get their selected
            // cells cleared.
            GetAllItems().Select((item) => item.Content).OfType<StatsTableViewModel>().ForEach(st => st.ClearCells(st.SelectedCells));
         }
      }

      /// <summary>
      /// Needs at least two selected top-level items; a single one is handled by DeleteItemCommand,
      /// and the Delete key bypasses this check.
      /// </summary>
      private bool DeleteSelectedItemsCanExecute()
      {
         return StatPageItems.CountAtLeast(2, x => x.IsSelected);
      }

      /// <summary>
      /// Buffers references to the selected view models, not copies; PasteExecute clones them when
      /// pasting.
      /// </summary>
      private void CopySelectedItemsExecute()
      {
         Buffer.SetData(StatPageItems.Where(x => x.IsSelected).ToList());
      }

      private bool CopySelectedItemsCanExecute()
      {
         return StatPageItems.Any(x => x.IsSelected);
      }

      /// <summary>
      /// Each buffered item goes view model to model, through CloneByProto and back through the
      /// factory, so pasted items are independent of the originals and can be pasted repeatedly.
      /// </summary>
      private void PasteExecute(Point point)
      {
         List<StatPageItemViewModel> viewModels = Buffer.GetData<List<StatPageItemViewModel>>();
         if (viewModels != null)
         {
            using (UndoTransaction transaction = new UndoTransaction(UndoRedoManager, "Paste Items"))
            {
               foreach (StatPageItemViewModel viewModel in viewModels)
               {
                  StatPageItemViewModel clonedViewModel = StatPageItemViewModelFactory.GetViewModel(viewModel.GetModel().CloneByProto(), UndoRedoManager, this);
                  // Every pasted item gets the same X and Y, so several pasted items stack at one
                  // point.
                  clonedViewModel.Bounds.X = point.X;
                  clonedViewModel.Bounds.Y = point.Y;
                  // Selected on top of any existing selection, because nothing is unselected
                  // first.
                  AddItem(clonedViewModel).IsSelected = true;
               }
            }
         }
      }

      /// <summary>
      /// For each selected holder, its current options are passed through ReplaceOptions with the
      /// shared default options, then cloned and set through UndoRedoHelper. All changes sit in one
      /// transaction and undo together.
      /// </summary>
      private void MassReplaceDisplayOptionsExecute()
      {
         DisplayOptions displayOptions = DefaultDisplayOptionsProvider.DisplayOptions.GetModel();
         List<StatsTableViewModel> statsTables = new List<StatsTableViewModel>();
         using (UndoTransaction transaction = new UndoTransaction(UndoRedoManager, "Mass replace display options"))
         {
            foreach (IHasDisplayOptionsViewModel providerViewModel in GetSelectedDisplayOptionsProviders())
            {
               UndoRedoHelper.SetModel(providerViewModel.DisplayOptions,
                                       providerViewModel
                                          .DisplayOptions.GetModel()
                                          .ReplaceOptions(displayOptions).CloneByProto(), UndoRedoManager, new ObjectCopierProto());

               if (providerViewModel is StatsTableCellViewModel)
               {
                  statsTables.AddIfNotContains(providerViewModel.Cast<StatsTableCellViewModel>().ParentTable);
               }
            }
         }
         // Runs after the transaction closes. AddIfNotContains keeps one entry per table, so a
         // table with many affected cells refreshes its marker once.
         statsTables.ForEach(x => x.UpdateDisplayOptionsMarkerOnSelection());
      }

      /// <summary>
      /// Unlike replace, each holder's options are overwritten by its own clone of the shared
      /// defaults, so no two holders share one instance.
      /// </summary>
      private void MassApplyDisplayOptionsExecute()
      {
         DisplayOptions displayOptions = DefaultDisplayOptionsProvider.DisplayOptions.GetModel();
         List<StatsTableViewModel> statsTables = new List<StatsTableViewModel>();
         using (UndoTransaction transaction = new UndoTransaction(UndoRedoManager, "Mass apply display options"))
         {
            foreach (IHasDisplayOptionsViewModel providerViewModel in GetSelectedDisplayOptionsProviders())
            {
               UndoRedoHelper.SetModel(providerViewModel.DisplayOptions,
                                       displayOptions.CloneByProto(), UndoRedoManager, new ObjectCopierProto());

               if (providerViewModel is StatsTableCellViewModel)
               {
                  statsTables.AddIfNotContains(providerViewModel.Cast<StatsTableCellViewModel>().ParentTable);
               }
            }
         }
         statsTables.ForEach(x => x.UpdateDisplayOptionsMarkerOnSelection());
      }

      /// <summary>
      /// The parameter's point is ignored. For example, an estimated size of 300x120 with center
      /// (500, 400) gives a top-left of (350, 340).
      /// </summary>
      private void CreateTableInCenterExecute(CreateTableCommandParameter obj)
      {
         var estimatedTableSize = StatsTableViewModel.GetEstimatedTableSize(obj.TableSize.Columns, obj.TableSize.Rows);
         var point = VisibleAreaCenter.Shift(-estimatedTableSize.Width / 2, -estimatedTableSize.Height / 2);

         CreateTableCommand.Execute(new CreateTableCommandParameter(point.X, point.Y, obj.TableSize.Columns, obj.TableSize.Rows));
      }

      /// <summary>
      /// Enabled when any selected item holds a filter container or mass-cloneable content.
      /// </summary>
      private bool MassCloneCanExec()
      {
         return StatPageItems.Any(statPageItem => statPageItem.IsSelected && ((statPageItem.Content is IFilterContainer) || (statPageItem.Content is IMassCloneable)));
      }

      /// <summary>
      /// Filter ids are collected from selected items that are filter containers and from the cells
      /// of selected tables, then deduplicated and handed to the dialog.
      /// </summary>
      private void MassCloneExec()
      {
         MassCloneDialogResult dialogResult = Workflow.Get<IMassCloneDialogService>().ShowDialog(
            StatPageItems.Where(x => x.IsSelected)
            .Select(x => x.Content).OfType<IFilterContainer>()
            .Select(x => x.FilterId).Union(
               StatPageItems.Where(x => x.IsSelected).Select(x => x.Content).OfType<StatsTableViewModel>()
               .SelectMany(x => x.Cells).Select(x => x.Content).OfType<IFilterContainer>().Select(x => x.FilterId))
            .Distinct().ToList());
         MassCloneHelper massCloneHelper = new MassCloneHelper();
         // A null dialog result means nothing is cloned. Otherwise every selected item is cloned
         // with one shared MassCloneHelper.
         if (dialogResult != null)
         {
            List<StatPageItemViewModel> clonnedItems = new List<StatPageItemViewModel>();
            foreach (StatPageItemViewModel item in StatPageItems)
            {
               if (!item.IsSelected)
                  continue;

               clonnedItems.Add(item.MassClone(dialogResult, this, massCloneHelper).Cast<StatPageItemViewModel>());
            }

            // Clones are appended without a surrounding transaction, so each one is a separate
            // undo step, and they are not selected.
            clonnedItems.ForEach(x => AddItem(x));
         }
      }

      public IEnumerable<StatPageItemViewModel> GetAllItems()
      {
         // Recursive: this page's items plus, for each tabs container, the items of its currently
         // shown page only. Union drops duplicates.
         return StatPageItems.Union(StatPageItems.Select(x => x.Content).OfType<PopupViewModel>().Select(x => x.SelectedStatPage).NotNull().SelectMany(x => x.GetAllItems()));
      }

      /// <summary>
      /// The new popup has exactly one page, titled "new tab", and is created with this page as
      /// parent.
      /// </summary>
      public PopupViewModel CreateTabs()
      {

         return new PopupViewModel(new Popup
         {
            StatPages = new List<StatPage>() { new StatPage { Name = "new tab" } },
         }, this);
      }

      /// <summary>
      /// Возвращает текущие элементы, для которы можно сконфигурировать display options.
      /// </summary>
      public IEnumerable<IHasDisplayOptionsViewModel> GetSelectedDisplayOptionsProviders()
      {
         // Keeps selected cells and items that implement the holder interface. The query is lazy,
         // so it reflects the selection at the moment it is enumerated.
         return selectedItems.OfType<IHasDisplayOptionsViewModel>();
      }


      /// <summary>
      /// Снимает выделение и добавляет элемент в коллекцию.
      /// </summary>
      public StatPageItemViewModel UnselectAllAndAddItem(StatPageItemViewModel item, bool pushUndo = true)
      {
         // Clearing goes through the root page, so selection on outer pages is also cleared before
         // the add.
         UnselectAllPageItems();
         return AddItem(item, pushUndo);
      }

      /// <summary>
      /// Добавляет элемент в коллекцию.
      /// </summary>
      public StatPageItemViewModel AddItem(StatPageItemViewModel item, bool pushUndo = true)
      {
         // Appends by inserting at index Count.
         return InsertItem(item, StatPageItems.Count, pushUndo);
      }

      /// <summary>
      /// The undo for an insert is RemoveItem of the same item, and RemoveItem pushes InsertItem
      /// back at the old index, so undo and redo alternate between the two and keep the position.
      /// Callers pass pushUndo false when loading.
      /// </summary>
      public StatPageItemViewModel InsertItem(StatPageItemViewModel item, int index, bool pushUndo = true)
      {
         if (pushUndo)
         {
            UndoRedoManager.Push(x => x.RemoveItem(item), this, "");
         }
         StatPageItems.Insert(index, item);
         item.Selected += OnItemSelected;
         item.Unselected += OnItemUnselected;

         // Only table items have content that raises cell-focus events; RemoveItem unsubscribes
         // the same pair.
         if (item is StatsTablePageItemViewModel)
         {
            ((StatsTableViewModel)(((StatsTablePageItemViewModel)item).Content)).GotFocusedCell += OnGotCellFocus;
            ((StatsTableViewModel)(((StatsTablePageItemViewModel)item).Content)).LostFocusedCell += OnLostFocusedCell;
         }
         item.Parent = this;

         return item;
      }

      /// <summary>
      /// Does nothing, and pushes no undo, when the item is not on this page.
      /// </summary>
      public void RemoveItem(StatPageItemViewModel item)
      {
         int index = StatPageItems.IndexOf(item);
         if (index == -1)
         {
            return;
         }

         // Records the index taken before removal. For example, removing the item at index 2 of 4
         // pushes InsertItem(item, 2), so undo puts it back in place.
         UndoRedoManager.Push(x => x.InsertItem(item, index), this, "");
         StatPageItems.RemoveAt(index);
         item.Selected -= OnItemSelected;
         item.Unselected -= OnItemUnselected;

         if (item is StatsTablePageItemViewModel)
         {
            ((StatsTableViewModel)(((StatsTablePageItemViewModel)item).Content)).GotFocusedCell -= OnGotCellFocus;
            ((StatsTableViewModel)(((StatsTablePageItemViewModel)item).Content)).LostFocusedCell -= OnLostFocusedCell;
         }

         // The editor is told about the removal only when one is found above this page.
         EditorViewModel editor = Editor;
         if (editor == null)
         {
            return;
         }

         editor.OnStatPageItemRemoved(item);
      }

      /// <summary>
      /// Есть ли в нашей коллекции StatViewModelPageItem несколько элементов selected.
      /// </summary>
      public bool HasMultipleSelection()
      {
         // Counts selected top-level items plus selected cells across top-level tables; the result
         // is true when the combined count exceeds one. For example, one selected item and one
         // selected cell gives true.
         int selectedStatPageItemsCount = StatPageItems.Count(x => x.IsSelected);
         if (selectedStatPageItemsCount > 1)
         {
            return true;
         }
         int selectedTablesCellCount = StatPageItems.OfType<StatsTablePageItemViewModel>().SelectMany(x => x.Content.Cast<StatsTableViewModel>().SelectedCells).Count();
         if (selectedTablesCellCount > 1)
         {
            return true;
         }

         if (selectedTablesCellCount + selectedStatPageItemsCount > 1)
         {
            return true;
         }

         return false;
      }

      #region Init members

      /// <summary>
      /// Direct items only; the contents of nested popups are not returned here.
      /// </summary>
      public IEnumerable<object> GetChildren()
      {
         return StatPageItems;
      }

      /// <summary>
      /// Creates the shared default options provider once for all pages.
      /// </summary>
      static StatPageViewModel()
      {
         DefaultDisplayOptionsProvider = new DefaultDisplayOptionsProvider();
      }

      #endregion

      #region IdropReceiver

      /// <summary>
      /// Мы можем получить какой то StatPageItemViewModel предварительно
      /// достав его из StatPage. И тогда добавить его к нам.          
      /// </summary>
      public bool OnDragOver(DragInfo obj)
      {
         // Accepts any drag whose payload yields a page item.
         return obj.GetData<StatPageItemViewModel>() != null;
      }

      /// <summary>
      /// Moves the dropped item to the drop point, sets this page as parent, appends it with undo
      /// and selects it; the item is not removed from another page here.
      /// </summary>
      public void Receive(DragInfo dragData)
      {
         StatPageItemViewModel item = dragData.GetData<StatPageItemViewModel>();
         if (item == null)
         {
            return;
         }
         item.Bounds.X = dragData.DropPoint.X;
         item.Bounds.Y = dragData.DropPoint.Y;
         item.Parent = this;
         AddItem(item).IsSelected = true;
      }

      #endregion
      #endregion

      /// <summary>
      /// SelectedStatsTable follows the last selected table and is not cleared on unselect. During
      /// multi-selection AddSelectedItem maintains the list itself, so the item is not added here.
      /// </summary>
      void OnItemSelected(StatPageItemViewModel item)
      {

         if (item.Content is StatsTableViewModel)
         {
            SelectedStatsTable = (StatsTableViewModel)item.Content;
         }

         SelectedStatPageItem = item;
         if (!isMultipleSelection)
         {
            selectedItems.AddIfNotContains(item);
         }
      }

      /// <summary>
      /// Clears SelectedStatPageItem only for the same item; the list is left to the selection code
      /// during multi-selection.
      /// </summary>
      void OnItemUnselected(StatPageItemViewModel item)
      {
         if (SelectedStatPageItem == item)
         {
            SelectedStatPageItem = null;
         }
         if (!isMultipleSelection)
         {
            selectedItems.RemoveAll(x => x == item);
         }
      }

      /// <summary>
      /// Clearing FocusedElement to null also nulls FocusedCell and FocusedStatsTable through the
      /// setters.
      /// </summary>
      void OnLostFocusedCell(StatsTableCellViewModel cell)
      {
         if (FocusedCell == cell)
         {
            FocusedCell = null;
         }

         if (FocusedElement == cell)
         {
            FocusedElement = null;
         }
      }

      /// <summary>
      /// Outside multi-selection, focusing a cell makes it the only selection: selection is cleared
      /// tree-wide, focus is removed from the previous element, then the cell is added, selected
      /// and focused.
      /// </summary>
      void OnGotCellFocus(StatsTableCellViewModel cell)
      {
         if (isMultipleSelection)
         {
            return;
         }

         UnselectAllPageItems();
         CleanSelectionBorders();

         selectedItems.Add(cell);
         cell.IsSelected = true;

         FocusedElement = cell;
      }

      void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // A single selected element is itself the properties provider.
         if (selectedItems.Count == 1)
         {
            SelectedPropertiesProvider = selectedItems[0];
         }
         else if (selectedItems.Count > 0 && selectedItems.CountAtLeast(2, x => x is IHasDisplayOptionsViewModel))
         {
            // Two or more holders share the default provider; any other case, such as nothing
            // selected, gives null.
            SelectedPropertiesProvider = DefaultDisplayOptionsProvider;
         }
         else
         {
            SelectedPropertiesProvider = null;
         }
      }

      void OnStatPageItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // Keeps IsItemsCollectionEmpty true exactly while the page has no items.
         IsItemsCollectionEmpty = StatPageItems.Count == 0;
      }

      /// <summary>
      /// Removes focus from the previous element before forgetting it; the null assignment cascades
      /// to FocusedCell and FocusedStatsTable.
      /// </summary>
      void CleanSelectionBorders()
      {
         if (FocusedElement != null)
         {
            FocusedElement.IsFocused = false;
         }
         FocusedElement = null;
      }

      /// <summary>
      /// Sets the element's flag, then records it; a cell also becomes FocusedCell through the
      /// setter.
      /// </summary>
      void FocusElement(IFocusable focusable)
      {
         focusable.IsFocused = true;
         FocusedElement = focusable;
      }

      void UnselectAllPageItems()
      {
         // If no root page is found, nothing is unselected.
         StatPageViewModel statPageItem = ViewModelTreeHelper.FindRootParent<StatPageViewModel>(this);
         statPageItem?.UnselectAllAndChilds();
      }

      /// <summary>
      /// Сбрасывает выделение со всего, что возможно.
      /// Тут нельзя использовать ViewModelHelper как раньше, так
      /// как у нас есть переходы по PopupViewModel, а он не дожен быть IParent
      /// так как видимо делает все глубокое клонирование.
      /// </summary>
      public void UnselectAllAndChilds()
      {
         // Works on a ToList snapshot, because setting IsSelected to false fires Unselected, whose
         // handler can remove entries from selectedItems. Clear then drops anything the handlers
         // did not remove, such as cells.
         selectedItems.ToList().ForEach(x => x.IsSelected = false);
         selectedItems.Clear();
         // Recurses only into nested pages that are selected, i.e. the shown tab of each tabs
         // container.
         foreach (var statPageViewModel in StatPageItems.Select(x => x.Content).OfType<PopupViewModel>().SelectMany(x => x.StatPages).Where(x => x.IsSelected))
         {
            statPageViewModel.UnselectAllAndChilds();
         }
      }

      /// <summary>
      /// Добавляет IMouseSelectable в список выделенных.
      /// </summary>
      void AddSelectedItem(ISelectable mouseSelectable)
      {
         // Sets the flag first; for page items the Selected handler may already have added the
         // item, and AddIfNotContains prevents a duplicate.
         mouseSelectable.IsSelected = true;
         selectedItems.AddIfNotContains(mouseSelectable);
      }

      /// <summary>
      /// Удаляет IMouseSelectable из списка выделенных.
      /// </summary>
      void RemoveSelectedItem(ISelectable mouseSelectable)
      {
         // Clears the flag first, then removes the entry if it is still in the list.
         mouseSelectable.IsSelected = false;
         selectedItems.RemoveIfExists(mouseSelectable);
      }

      public void OnEmptySpaceClick()
      {
         // Clears selection tree-wide, then reports this page to the editor as the selected work
         // area.
         UnselectAllPageItems();
         Editor.OnItemInWorkingAreaSelected(this);
      }

      public override string ToString()
      {
         return Title;
      }

      #region IFocusScope
      #region IKeyboardInputSink

      /// <summary>
      /// Returns true when the key was handled. Without Ctrl or Alt, Return puts a focused text
      /// cell into edit mode, and a text key first seeds EditableCharBuf with its character so the
      /// keystroke becomes the first typed character.
      /// </summary>
      public bool OnKeyPressed(KeyEventArgs e)
      {
         if (FocusedElement is StatsTableCellViewModel
             && Keyboard.Modifiers != ModifierKeys.Control
             && Keyboard.Modifiers != ModifierKeys.Alt
             && (e.Key.IsText() || e.Key == Key.Return)
             && ((StatsTableCellViewModel)FocusedElement).Content is TextCellContentViewModel)
         {
            if (e.Key == Key.Return)
            {
               (((StatsTableCellViewModel)FocusedElement).Content as TextCellContentViewModel).IsInEditMode = true;
            }
            else
            {
               // With Shift held the character is upper case; otherwise the chained calls leave it
               // lower case.
               if (Keyboard.Modifiers != ModifierKeys.Shift)
               {
                  (((StatsTableCellViewModel)FocusedElement).Content as TextCellContentViewModel).EditableCharBuf = (e.Key.ToChar().ToString()).ToUpper().ToLower();
               }
               else
               {
                  (((StatsTableCellViewModel)FocusedElement).Content as TextCellContentViewModel).EditableCharBuf = (e.Key.ToChar().ToString()).ToUpper();
               }
               (((StatsTableCellViewModel)FocusedElement).Content as TextCellContentViewModel).IsInEditMode = true;
            }

            return true;
         }
         else if (!IsInnerStatPage && e.Key == Key.Delete)
         {
            // Executes directly, bypassing the command's CanExecute, so Delete also acts on a
            // single selected item or on selected cells alone.
            DeleleSelectedItemsCommand.Execute(null);
            return true;
         }

         return false;
      }
      #endregion
      #endregion

      #region Variables

      /// <summary>
      /// Выделяет графический объект или ячейку.
      /// </summary>
      public void OnSelectionInitiated(SelectionInitiatedArgs e)
      {
         // Inner pages return before e.Handled is set, so they neither change selection nor mark
         // the event handled.
         if (IsInnerStatPage)
         {
            return;
         }

         // Kept raised for the rest of the method and reset at its end.
         isMultipleSelection = true;

         // Ctrl or Shift extends or changes the selection; a plain click replaces it.
         if (e.IsControlPressed || e.IsShiftPressed)
         {
            // Shift without Ctrl on a cell starts a range selection, provided nothing is selected
            // or the last selected element is a cell.
            if (!e.IsControlPressed && e.Source is StatsTableCellViewModel && (selectedItems.Count <= 0 || selectedItems.LastOrDefault() is StatsTableCellViewModel))
            {
               var currentCell = e.Source as StatsTableCellViewModel;
               // The anchor is read before clearing and is not moved, so repeated Shift-clicks
               // extend from the same anchor.
               var firstCell = firstSelectedCell;
               UnselectAllPageItems();
               CleanSelectionBorders();
               // With no anchor, or an anchor in another table, the selection is only cleared.
               if (firstCell != null && currentCell.ParentTable == firstCell.ParentTable) //Только если таблица одна
               {
                  // Min and max per axis make the direction irrelevant. For example, an anchor at
                  // column 3, row 1 with a click at column 1, row 4 selects columns 1 to 3 and
                  // rows 1 to 4.
                  var firstX = Math.Min(firstCell.Column, currentCell.Column);
                  var firstY = Math.Min(firstCell.Row, currentCell.Row);
                  var secondX = Math.Max(firstCell.Column, currentCell.Column);
                  var secondY = Math.Max(firstCell.Row, currentCell.Row);

                  currentCell.ParentTable.GetCells(firstX, firstY, secondX, secondY).ForEach(AddSelectedItem);
               }

               e.Source.Cast<StatsTableCellViewModel>().ParentTable.UpdateSelectionBorders();
               FocusedStatsTable = e.Source.Cast<StatsTableCellViewModel>().ParentTable;
            }
            else
            {
               // A focused selectable element is turned from focus into a selection entry, so it
               // stays part of the multi-selection.
               if (FocusedElement is ISelectable)
               {
                  var focused = FocusedElement;
                  CleanSelectionBorders();
                  AddSelectedItem((ISelectable)focused);
                  if (focused is StatsTableCellViewModel)
                  {
                     ((StatsTableCellViewModel)focused).ParentTable.UpdateSelectionBorders();
                  }
               }
               else
               {
                  CleanSelectionBorders();
               }

               // Toggles the clicked element; a newly added cell becomes the new range anchor.
               if (e.Source.IsSelected)
               {
                  RemoveSelectedItem(e.Source);
               }
               else
               {
                  AddSelectedItem(e.Source);
                  if (e.Source is StatsTableCellViewModel)
                  {
                     firstSelectedCell = e.Source.Cast<StatsTableCellViewModel>();
                  }
               }

               if (e.Source is StatsTableCellViewModel)
               {
                  e.Source.Cast<StatsTableCellViewModel>().ParentTable.UpdateSelectionBorders();
                  FocusedStatsTable = e.Source.Cast<StatsTableCellViewModel>().ParentTable;
               }
            }
         }
         else if (e.Source != FocusedElement)
         {
            if (e.IsRightButtonPressed)
            {
               if (e.Source is StatsTableCellViewModel)
               {
                  var cell = e.Source.Cast<StatsTableCellViewModel>();
                  // Right-clicking inside a multi-cell selection keeps it for the context menu; a
                  // right click on anything other than a cell changes nothing.
                  if (cell.ParentTable.SelectedCells.Count <= 1)
                  {
                     CleanSelectionBorders();
                     UnselectAllPageItems();
                     AddSelectedItem(cell);
                     FocusElement(cell);
                  }
               }
            }
            else
            {
               // A plain left click selects the clicked element alone, focuses it if it is
               // focusable, and makes a clicked cell the range anchor.
               CleanSelectionBorders();
               UnselectAllPageItems();

               AddSelectedItem(e.Source);
               if (e.Source is IFocusable)
               {
                  FocusElement(e.Source.Cast<IFocusable>());
               }

               if (e.Source is StatsTableCellViewModel)
               {
                  firstSelectedCell = (StatsTableCellViewModel)e.Source;
               }
            }
         }
         e.Handled = true;
         isMultipleSelection = false;
      }

      #region DoubleClick observer impl

      public void OnDoubleClick()
      {
         // во вложенном статпейдже двойной клик не обрабатывается
         if (Parent.Cast<PopupViewModel>().Parent is StatPageItemViewModel)
         {
            return;
         }

         // Only a focused cell reacts. Each entity editor opens only when the cell's content holds
         // that entity type with a valid id, and text cells enter edit mode.
         StatsTableCellViewModel cell = FocusedElement as StatsTableCellViewModel;
         if (cell != null)
         {
            ShowEntityEditor<Filter>(cell);
            ShowEntityEditor<Badge>(cell);
            ShowEntityEditor<ExpressionStat>(cell);

            TextCellContentViewModel textCell = cell.Content as TextCellContentViewModel;
            if (textCell != null)
            {
               textCell.IsInEditMode = true;
            }
         }
      }

      /// <summary>
      /// Показать редактор entity. 
      /// Указанная запись образует может отсутствовать, если EntityId равно нулю либо если entity была удалена.
      /// </summary>
      void ShowEntityEditor<T>(StatsTableCellViewModel cell)
         where T : MultiEntity
      {
         // Content that is not a container of T yields 0, and nothing is shown; a nonzero id must
         // also pass IsValidEntityId.
         int entityId = (cell.Content as IMultiEntityContainer<T>)?.EntityId ?? 0;
         if (entityId != 0 && entityId.IsValidEntityId<T>())
         {
            Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(entityId.GetEntity<T>());
         }
      }

      #endregion

      #region Поля

      /// <summary>
      /// Получить всевозможные кузяришки ячеек, которые выделены.
      /// </summary>
      public IEnumerable<StatsTableCellViewModel> GetSelectedCells()
      {
         // Covers tables on this page only, not tables on nested pages.
         return StatPageItems.OfType<StatsTablePageItemViewModel>().Select(x => x.Content).OfType<StatsTableViewModel>().SelectMany(x => x.SelectedCells);
      }

      /// <summary>
      /// Получить все таблицы статов страницы.
      /// </summary>
      public IEnumerable<StatsTableViewModel> GetStatsTables()
      {
         // Casts the content of each table item to StatsTableViewModel.
         return StatPageItems.OfType<StatsTablePageItemViewModel>().Select(x => x.Content).Cast<StatsTableViewModel>();
      }

      public void AddTable(int columns, int rows)
      {
         // Places the new table where the context menu was opened.
         CreateTableCommand.Execute(new CreateTableCommandParameter(ContextMenuOpenPoint.X, ContextMenuOpenPoint.Y, columns, rows));
      }

      public IEnumerable<IFilterContainer> GetAllFilterContainers()
      {
         var items = StatPageItems.Select(x => x.Content);
         // Gathers filter containers from item content, from cells of tables, and whatever each
         // popup reports; Union drops repeated containers.
         return items.OfType<IFilterContainer>().Union(items.OfType<StatsTableViewModel>().SelectMany(x => x.Cells).Select(x => x.Content).OfType<IFilterContainer>()).Union(items.OfType<PopupViewModel>().SelectMany(x => x.GetAllFilterContainers()));
      }

      public IEnumerable<int> GetFilterIds()
      {
         // Direct filter ids plus the ids reported by contents holding several filters; Union
         // drops repeated ids.
         return StatPageItems.Select(x => x.Content).OfType<IFilterContainer>().Select(x => x.FilterId).Union(StatPageItems.Select(x => x.Content).OfType<IMultipleFiltersContainer>().SelectMany(x => x.GetFilterIds()));
      }

      public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
      {
         // The new page shares this page's undo manager and title. Each item is cloned into it
         // with the new page as parent and one shared helper, and each addition pushes an undo
         // entry.
         StatPageViewModel newStatPage = new StatPageViewModel(new StatPage { Title = Title }, UndoRedoManager, parent);
         StatPageItems.ForEach(x => newStatPage.AddItem(x.MassClone(dialogResult, newStatPage, massCloneHelper).Cast<StatPageItemViewModel>(), true));
         return newStatPage;
      }

      #endregion

      #endregion
   }
}
