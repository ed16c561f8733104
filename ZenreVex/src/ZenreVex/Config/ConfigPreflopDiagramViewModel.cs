/*
 * Holds the editable preflop diagram settings and copies them to and from a ConfigPreflopDiagram
 * model. SetModel fills the properties, wrapping each colour-range list and the action-profit
 * groups in list view models; GetModel writes the same values back into a model passed in and
 * returns it. Every setter raises PropertyChanged, which the preview control listens to in order
 * to redraw. IsPreviewInDoubleMode is the only property that neither method copies.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class ConfigPreflopDiagramViewModel : ConfigViewModelBase<ConfigPreflopDiagram>
    {
        /// <summary>
        /// All arguments are passed unchanged to the base class.
        /// </summary>
        public ConfigPreflopDiagramViewModel(ConfigPreflopDiagram model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        private bool _displayAlternativeRangeInHUD;
        private bool _displayAlternativeRangeInPopups;
        private bool _displayAlternativeRangeInStatInfo;
        private bool _separateAlternativeRangeInStatInfo;
        private ListViewModel<ColorRange, ColorRangeViewModel> _raiseColorRanges;
        private ListViewModel<ColorRange, ColorRangeViewModel> _callColorRanges;
        private bool _isPreviewInDoubleMode;
        private PreflopRangeGroupsListViewModel _actionProfitRanges;
        private bool _excludeIfFacedRaiseOrBetInRangeResearch;
        private bool _excludeIfFacedRaiseOrBetInHudPopups;

        /// <summary>
        /// Replaces every copied property, and each setter raises its own change notification. Each
        /// colour-range list gets a new UndoRedoManager, so undo history is never shared between
        /// the two lists or kept across calls.
        /// </summary>
        public override void SetModel(ConfigPreflopDiagram model)
        {
            DisplayAlternativeRangeInHUD = model.DisplayAlternativeRangeInHUD;
            DisplayAlternativeRangeInPopups = model.DisplayAlternativeRangeInPopups;
            DisplayAlternativeRangeInStatInfo = model.DisplayAlternativeRangeInStatInfo;
            SeparateAlternativeRangeInStatInfo = model.SeparateAlternativeRangeInStatInfo;
            RaiseColorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(model.RaiseColorRanges,
                new UndoRedoManager(), null);
            CallColorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(model.CallColorRanges,
                new UndoRedoManager(), null);
            // A new groups view model is made from the model's list, replacing any earlier one.
            ActionProfitRanges = new PreflopRangeGroupsListViewModel(model.ActionProfitRanges);
            ExcludeIfFacedRaiseOrBetInHudPopups = model.ExcludeIfFacedRaiseOrBetInHudPopups;
            ExcludeIfFacedRaiseOrBetInRangeResearch = model.ExcludeIfFacedRaiseOrBetInRangeResearch;
        }

        /// <summary>
        /// Writes into the given model instead of creating one, and returns that same instance. The
        /// lists are taken from their view models' GetModel results.
        /// </summary>
        public override ConfigPreflopDiagram GetModel(ConfigPreflopDiagram model)
        {
            model.DisplayAlternativeRangeInHUD = DisplayAlternativeRangeInHUD;
            model.DisplayAlternativeRangeInPopups = DisplayAlternativeRangeInPopups;
            model.DisplayAlternativeRangeInStatInfo = DisplayAlternativeRangeInStatInfo;
            model.SeparateAlternativeRangeInStatInfo = SeparateAlternativeRangeInStatInfo;
            model.RaiseColorRanges = RaiseColorRanges.GetModel();
            model.CallColorRanges = CallColorRanges.GetModel();
            model.ActionProfitRanges = ActionProfitRanges.GetModel();
            model.ExcludeIfFacedRaiseOrBetInRangeResearch = ExcludeIfFacedRaiseOrBetInRangeResearch;
            model.ExcludeIfFacedRaiseOrBetInHudPopups = ExcludeIfFacedRaiseOrBetInHudPopups;
            // Returning the argument lets callers chain the call or use it inline.
            return model;
        }

        /// <summary>
        /// Setters store the value and notify even when it is unchanged, so any assignment makes
        /// the preview redraw.
        /// </summary>
        public bool DisplayAlternativeRangeInHUD
        {
            get { return _displayAlternativeRangeInHUD; }
            set
            {
                _displayAlternativeRangeInHUD = value;
                RaisePropertyChanged(nameof(DisplayAlternativeRangeInHUD));
            }
        }

        public bool DisplayAlternativeRangeInPopups
        {
            get { return _displayAlternativeRangeInPopups; }
            set
            {
                _displayAlternativeRangeInPopups = value;
                RaisePropertyChanged(nameof(DisplayAlternativeRangeInPopups));
            }
        }

        public bool DisplayAlternativeRangeInStatInfo
        {
            get { return _displayAlternativeRangeInStatInfo; }
            set
            {
                _displayAlternativeRangeInStatInfo = value;
                RaisePropertyChanged(nameof(DisplayAlternativeRangeInStatInfo));
            }
        }

        public bool SeparateAlternativeRangeInStatInfo
        {
            get { return _separateAlternativeRangeInStatInfo; }
            set
            {
                _separateAlternativeRangeInStatInfo = value;
                RaisePropertyChanged(nameof(SeparateAlternativeRangeInStatInfo));
            }
        }

        /// <summary>
        /// Replacing this list notifies listeners; the preview's hooks on collection and item
        /// events are added through its DataContext handler.
        /// </summary>
        public ListViewModel<ColorRange, ColorRangeViewModel> RaiseColorRanges
        {
            get { return _raiseColorRanges; }
            set
            {
                _raiseColorRanges = value;
                RaisePropertyChanged(nameof(RaiseColorRanges));
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> CallColorRanges
        {
            get { return _callColorRanges; }
            set
            {
                _callColorRanges = value;
                RaisePropertyChanged(nameof(CallColorRanges));
            }
        }

        /// <summary>
        /// UI-only switch: SetModel and GetModel leave it out, so it keeps its value across a
        /// SetModel call and is never written to the model.
        /// </summary>
        public bool IsPreviewInDoubleMode
        {
            get { return _isPreviewInDoubleMode; }
            set
            {
                _isPreviewInDoubleMode = value;
                RaisePropertyChanged(nameof(IsPreviewInDoubleMode));
            }
        }

        public PreflopRangeGroupsListViewModel ActionProfitRanges
        {
            get { return _actionProfitRanges; }
            set
            {
                _actionProfitRanges = value;
                RaisePropertyChanged(nameof(ActionProfitRanges));
            }
        }

        public bool ExcludeIfFacedRaiseOrBetInRangeResearch
        {
            get { return _excludeIfFacedRaiseOrBetInRangeResearch; }
            set
            {
                _excludeIfFacedRaiseOrBetInRangeResearch = value;
                RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInRangeResearch));
            }
        }

        public bool ExcludeIfFacedRaiseOrBetInHudPopups
        {
            get { return _excludeIfFacedRaiseOrBetInHudPopups; }
            set
            {
                _excludeIfFacedRaiseOrBetInHudPopups = value;
                RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInHudPopups));
            }
        }
    }
}
