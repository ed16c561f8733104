/*
 * Builds the preflop tab of the filter editor from a Filter. SetModel creates the hand-option and
 * preflop-range child view models, and GetModel writes them back into the Filter. IsDefault is
 * true only while the hand details report default and the range is full. It is recomputed whenever
 * either child signals a change.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.DataView;
using ZenreVex.Model;



namespace ZenreVex.FilterEditor {
    public class PreflopTabViewModel : ViewModelBase<Filter>, ISelectable {

        #region Events

        /// <summary>
        /// Starting with an empty handler lets Selected be raised without a null check.
        /// </summary>
        public event Action<PreflopTabViewModel> Selected = _ => { };

        #endregion

        #region Public Properties

        private UndoRedoManager undoRedoManager;
        public UndoRedoManager UndoRedoManager {
            get { return undoRedoManager; }
            set { undoRedoManager = value; }
        }

        #endregion

        #region Constructor
        public PreflopTabViewModel(Filter model, bool setModel = true, Object parent = null)
          : base(model, setModel, parent) { }
        #endregion

        public override void SetModel(Filter model)
        {
            // UpdateIsDefault reads both children, so it runs only after both have been created
            // and subscribed.
            HandDetails = new HandDetailsViewModel(model.HandOptions);
            HandDetails.IsDefaultChanged += UpdateIsDefault;
            PreflopRange = new PreflopRangeDialogViewModel(model.HandStregth.PreflopRange);
            PreflopRange.IsFullChanged += UpdateIsDefault;
            UpdateIsDefault();
        }

        public override Filter GetModel(Filter model)
        {
            model.HandOptions = HandDetails.GetModel();
            model.HandStregth.PreflopRange = PreflopRange.GetModel();
            // The full-range flag is recomputed from the written array rather than read from the
            // child. For example, 169 true entries give true, and a single false gives false.
            model.HandStregth.IsFullPreflopRange = model.HandStregth.PreflopRange.All(x => x);
            return model;
        }

        #region Public Properties

        bool isSelected;
        public bool IsSelected {
            get { return isSelected; }
            set {
                // Selected is raised only on a false-to-true change; deselecting or setting the
                // same value only raises the property notification.
                bool flag = isSelected != value;
                this.isSelected = value;
                if (flag && value)
                    Selected(this);
                RaisePropertyChanged("IsSelected");
            }
        }



        private HandDetailsViewModel handDetails;
        public HandDetailsViewModel HandDetails {
            get { return handDetails; }
            set {
                handDetails = value;
                RaisePropertyChanged("HandDetails");
            }
        }

        private PreflopRangeDialogViewModel preflopRange;
        public PreflopRangeDialogViewModel PreflopRange {
            get { return preflopRange; }
            set {
                preflopRange = value;
                RaisePropertyChanged("PreflopRange");
            }
        }



        private Boolean isDefault;
        public bool IsDefault {
            get { return isDefault; }
            set {
                isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        #endregion


        /// <summary>
        /// Any unselected range cell makes the tab non-default, even when the hand details are
        /// default.
        /// </summary>
        private void UpdateIsDefault() => IsDefault = HandDetails.IsDefault && PreflopRange.IsFullPreflopRange;
    }
}
