/*
 * Backs a 169-cell preflop hand grid. SetModel turns a bool array into one cell view model per
 * index, placed by PreflopDiagramHelper column and row. GetModel writes each cell's selection back
 * to the same index. Every cell property change reruns the all-selected check, which sets
 * IsFullPreflopRange and raises IsFullChanged only when that value flips. Select-all,
 * unselect-all, invert and a cell's selection gesture all work by changing selection on the cells
 * themselves.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;



namespace ZenreVex.FilterEditor {
    public partial class PreflopRangeDialogViewModel : ViewModelBase<bool[]>, ISelectionScope {

        #region Private Fields

        ObservableCollection<PreflopRangeCellViewModel> cells = new ObservableCollection<PreflopRangeCellViewModel>();
        ICommand selectAllCommand;
        ICommand unselectAllCommand;
        ICommand invertCommand;



        #endregion


        #region Public Events
        public event Action IsFullChanged;

        #endregion


        public override void SetModel(bool[] model)
        {
            // The model must hold at least 169 entries, and index i maps to a grid position
            // through GetColumn and GetRow; GetModel relies on the same mapping to write back.
            for (int i = 0; i < 169; i++) {
                var cell = new PreflopRangeCellViewModel(PreflopDiagramHelper.GetColumn(i), PreflopDiagramHelper.GetRow(i), model[i]);
                Cells.Add(cell);
                // Subscribing keeps IsFullPreflopRange in step with later selection changes on
                // this cell.
                cell.PropertyChanged += OnCellPropertyChanged;
                // The flag reflects only the cells added so far, so it covers all 169 only after
                // the last pass.
                UpdateIsFullPreflopRange();
            }
        }

        /// <summary>
        /// Fills the caller's array in place by finding each index's cell by column and row, so the
        /// array needs 169 slots and a cell must exist for every position.
        /// </summary>
        public override Boolean[] GetModel(Boolean[] model)
        {
            for (int i = 0; i < 169; i++) {
                model[i] = GetCell(PreflopDiagramHelper.GetColumn(i), PreflopDiagramHelper.GetRow(i)).IsSelected;
            }
            return model;
        }

        #region Public Properties

        public ObservableCollection<PreflopRangeCellViewModel> Cells {
            get { return cells; }
            set {
                cells = value;
                RaisePropertyChanged("Cells");
            }
        }
        bool isFullPreflopRange;

        public bool IsFullPreflopRange {
            get { return isFullPreflopRange; }
            set {
                // The comparison comes before the assignment so that IsFullChanged fires only on a
                // real flip, while PropertyChanged is raised on every set.
                bool changed = isFullPreflopRange != value;
                isFullPreflopRange = value;
                if (changed)
                    IsFullChanged?.Invoke();
                RaisePropertyChanged("IsFullPreflopRange");
            }
        }

        #endregion

        #region Public Commands

        public ICommand SelectAllCommand {
            get { return selectAllCommand; }
            set { selectAllCommand = value; }
        }

        public ICommand UnselectAllCommand {
            get { return unselectAllCommand; }
            set { unselectAllCommand = value; }
        }

        public ICommand InvertCommand {
            get { return invertCommand; }
            set { invertCommand = value; }
        }

        #endregion

        #region Initialization
        private void InitializeCommands() {
            SelectAllCommand = new RelayCommand(SelectAll);
            UnselectAllCommand = new RelayCommand(UnselectAll);
            InvertCommand = new RelayCommand(Invert);
        }

        #endregion
        private void Invert() => Cells.ForEach(x => x.IsSelected = !x.IsSelected);

        /// <summary>
        /// Only unselected cells are changed, so cells that are already selected raise no change
        /// notifications.
        /// </summary>
        private void SelectAll() => Cells.Where(x => !x.IsSelected).ForEach(x => x.IsSelected = true);


        public PreflopRangeCellViewModel GetCell(Int32 column, Int32 row)
        {
            // A linear search that returns null when no cell has that column and row.
            return Cells.FirstOrDefault(x => x.Column == column && x.Row == row);
        }

        private void UnselectAll() => Cells.ForEach(x => x.IsSelected = false);

        public void OnSelectionInitiated(SelectionInitiatedArgs args) {
            // Toggles the cell that started the selection gesture.
            var cell = args.Source.Cast<PreflopRangeCellViewModel>();
            cell.SetIsSelected(!cell.IsSelected);
        }

        /// <summary>
        /// True only when every cell is selected; an empty Cells collection also gives true.
        /// </summary>
        private void UpdateIsFullPreflopRange() => IsFullPreflopRange = Cells.All(x => x.IsSelected);


        private void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e) => UpdateIsFullPreflopRange();
    }
}
