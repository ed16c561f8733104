/*
 * Holds an editable copy of the postflop diagram settings: flags, font sizes, minimum cell heights
 * and three per-street lists of filter groups. SetModel copies a ConfigPostflopDiagram into
 * bindable properties, and GetModel writes them back into a caller-supplied model, with group view
 * models turned back into plain Id lists. Until GetModel is called, edits and resets change only
 * this object. General options and group lists load through separate helpers, so each reset
 * command can restore one part and leave the other alone. Both resets ask for confirmation and act
 * only on a Yes answer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.Config
{
    /// <summary>
    /// Every setter with a notification raises PropertyChanged on each assignment with no equality
    /// check, so assigning the value a property already holds still notifies bindings.
    /// </summary>
    public class ConfigPostflopDiagramViewModel : ConfigViewModelBase<ConfigPostflopDiagram>
    {
        /// <summary>
        /// Only AvailableGroups is set here; it gets its own UndoRedoManager, separate from those
        /// made for the per-street group lists.
        /// </summary>
        public ConfigPostflopDiagramViewModel(ConfigPostflopDiagram model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            // SetModel, SetGroupsModel and the reset commands never reassign AvailableGroups, so
            // loading or resetting a model keeps this same instance.
            AvailableGroups = new AvailableFilterGroupsViewModel(new UndoRedoManager());
        }

        private bool m_IsVertical;
        private bool m_ShowPercents;
        private bool m_ShowHandsCount;
        private bool m_ShowWeakHandsPercent;
        private bool m_IndicatorsHasEqualSizes;
        private bool m_DivideValuesByWtsd;
        private double m_HandsCountFontSize;
        private double m_WeakHandsPercentFontSize;
        /// <summary>
        /// This field and the two below are never read from or written to ConfigPostflopDiagram in
        /// this class, so their values stay in this view model only.
        /// </summary>
        private int m_MinHandsCountToGroup;
        private int m_MaxHandsCountToGroup;
        private int m_HandsPerGroup;
        /// <summary>
        /// The three per-street fields below are replaced with new instances by SetGroupsModel
        /// rather than edited in place.
        /// </summary>
        private AvailableFilterGroupsViewModel m_AvailableGroups;
        private SelectedFilterGroupsViewModel m_FlopGroups;
        private SelectedFilterGroupsViewModel m_TurnGroups;
        private SelectedFilterGroupsViewModel m_RiverGroups;
        private bool m_ExcludeIfFacedRaiseOrBetInRangeResearch;
        private bool m_ExcludeIfFacedRaiseOrBetInHudPopups;
        /// <summary>
        /// These option lists are never filled by this class; the properties that expose them raise
        /// no change notification.
        /// </summary>
        private List<int> m_AvailableMinHeightPerCellInHud;
        private List<int> m_AvailableMinHeightPerCellInPopup;
        private int m_MinHeightPerCellInHud;
        private int m_MinHeightPerCellInPopup;

        //===========================================================
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigPostflopDiagram model)
        {
            // General options load before groups, but the two helpers touch disjoint properties,
            // so the order does not change the result.
            SetGeneralModel(model);
            SetGroupsModel(model);
        }

        //===========================================================
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigPostflopDiagram GetModel(ConfigPostflopDiagram model)
        {
            // The passed model is changed in place and returned, so the caller's object and the
            // return value are the same instance.
            model.IsVertical = IsVertical;
            model.ShowPercents = ShowPercents;
            model.ShowHandsCount = ShowHandsCount;
            model.ShowWeakHandsPercent = ShowWeakHandsPercent;
            model.IndicatorsHasEqualSizes = IndicatorsHasEqualSizes;
            model.DivideValuesByWtsd = DivideValuesByWtsd;
            model.HandsCountFontSize = HandsCountFontSize;
            model.WeakHandsPercentFontSize = WeakHandsPercentFontSize;

            // Only group Ids are stored, in the order GetModel yields them. For example, flop
            // groups with Ids 4, 7 and 9 become the list [4, 7, 9]. Each list is built anew, so
            // later edits to the view model do not reach the stored list.
            model.FlopGroups = FlopGroups.GetModel().Select(x => x.Id).ToList();
            model.TurnGroups = TurnGroups.GetModel().Select(x => x.Id).ToList();
            model.RiverGroups = RiverGroups.GetModel().Select(x => x.Id).ToList();

            // MinHandsCountToGroup, MaxHandsCountToGroup and HandsPerGroup are not written here,
            // so they do not reach the returned model.
            model.ExcludeIfFacedRaiseOrBetInRangeResearch = ExcludeIfFacedRaiseOrBetInRangeResearch;
            model.ExcludeIfFacedRaiseOrBetInHudPopups = ExcludeIfFacedRaiseOrBetInHudPopups;
            model.MinHeightPerCellInHud = MinHeightPerCellInHud;
            model.MinHeightPerCellInPopup = MinHeightPerCellInPopup;

            return model;
        }

        //===========================================================
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetGeneralModel(ConfigPostflopDiagram a_Model)
        {
            // Each assignment goes through the public setter, so every loaded value raises its own
            // PropertyChanged. This helper also serves the general-options reset, which is why it
            // leaves group lists alone.
            IsVertical = a_Model.IsVertical;
            ShowPercents = a_Model.ShowPercents;
            ShowHandsCount = a_Model.ShowHandsCount;
            ShowWeakHandsPercent = a_Model.ShowWeakHandsPercent;
            IndicatorsHasEqualSizes = a_Model.IndicatorsHasEqualSizes;
            DivideValuesByWtsd = a_Model.DivideValuesByWtsd;
            HandsCountFontSize = a_Model.HandsCountFontSize;
            WeakHandsPercentFontSize = a_Model.WeakHandsPercentFontSize;

            // The exclude flags and cell heights are loaded in a different order than GetModel
            // writes them. Each is an independent property, so the order has no effect.
            ExcludeIfFacedRaiseOrBetInHudPopups = a_Model.ExcludeIfFacedRaiseOrBetInHudPopups;
            ExcludeIfFacedRaiseOrBetInRangeResearch = a_Model.ExcludeIfFacedRaiseOrBetInRangeResearch;
            MinHeightPerCellInPopup = a_Model.MinHeightPerCellInPopup;
            MinHeightPerCellInHud = a_Model.MinHeightPerCellInHud;
        }

        //===========================================================
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetGroupsModel(ConfigPostflopDiagram a_Model)
        {
            // GetEntities<FilterGroup>() is applied to the stored Id list and copied with ToList.
            // Each street gets a new SelectedFilterGroupsViewModel with its own UndoRedoManager,
            // so undo history is per street and is dropped whenever this runs.
            FlopGroups = new SelectedFilterGroupsViewModel(a_Model.FlopGroups.GetEntities<FilterGroup>().ToList(), new UndoRedoManager(), null);
            TurnGroups = new SelectedFilterGroupsViewModel(a_Model.TurnGroups.GetEntities<FilterGroup>().ToList(), new UndoRedoManager(), null);
            RiverGroups = new SelectedFilterGroupsViewModel(a_Model.RiverGroups.GetEntities<FilterGroup>().ToList(), new UndoRedoManager(), null);
        }

        //===========================================================
        public bool IsVertical
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_IsVertical; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_IsVertical = value;
                // This notification and the matching ones below let bound controls refresh after
                // SetModel or a reset as well as after user edits.
                RaisePropertyChanged(nameof(IsVertical));
            }
        }
        //===========================================================
        public bool ShowPercents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ShowPercents; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_ShowPercents = value;
                RaisePropertyChanged(nameof(ShowPercents));
            }
        }
        //===========================================================
        public bool ShowHandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ShowHandsCount; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_ShowHandsCount = value;
                RaisePropertyChanged(nameof(ShowHandsCount));
            }
        }
        //===========================================================
        public bool ShowWeakHandsPercent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ShowWeakHandsPercent; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_ShowWeakHandsPercent = value;
                RaisePropertyChanged(nameof(ShowWeakHandsPercent));
            }
        }
        //===========================================================
        public bool IndicatorsHasEqualSizes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_IndicatorsHasEqualSizes; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_IndicatorsHasEqualSizes = value;
                RaisePropertyChanged(nameof(IndicatorsHasEqualSizes));
            }
        }
        //===========================================================
        public bool DivideValuesByWtsd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_DivideValuesByWtsd; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_DivideValuesByWtsd = value;
                RaisePropertyChanged(nameof(DivideValuesByWtsd));
            }
        }
        //===========================================================
        public double HandsCountFontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_HandsCountFontSize; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_HandsCountFontSize = value;
                RaisePropertyChanged(nameof(HandsCountFontSize));
            }
        }
        //===========================================================
        public double WeakHandsPercentFontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_WeakHandsPercentFontSize; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_WeakHandsPercentFontSize = value;
                RaisePropertyChanged(nameof(WeakHandsPercentFontSize));
            }
        }
        //===========================================================
        public int MinHandsCountToGroup
        {
            // The value is never validated against MaxHandsCountToGroup; any int is accepted.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MinHandsCountToGroup; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_MinHandsCountToGroup = value;
                RaisePropertyChanged(nameof(MinHandsCountToGroup));
            }
        }
        //===========================================================
        public int MaxHandsCountToGroup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MaxHandsCountToGroup; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_MaxHandsCountToGroup = value;
                RaisePropertyChanged(nameof(MaxHandsCountToGroup));
            }
        }
        //===========================================================
        public int HandsPerGroup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_HandsPerGroup; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_HandsPerGroup = value;
                RaisePropertyChanged(nameof(HandsPerGroup));
            }
        }
        //===========================================================
        public AvailableFilterGroupsViewModel AvailableGroups
        {
            // Replacing this instance through the setter notifies bindings; nothing in this class
            // does so after construction.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_AvailableGroups; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_AvailableGroups = value;
                RaisePropertyChanged(nameof(AvailableGroups));
            }
        }
        //===========================================================
        public SelectedFilterGroupsViewModel FlopGroups
        {
            // Bindings must listen for this property's change, since SetGroupsModel swaps the
            // whole object instead of changing its contents.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_FlopGroups; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_FlopGroups = value;
                RaisePropertyChanged(nameof(FlopGroups));
            }
        }
        //===========================================================
        public SelectedFilterGroupsViewModel TurnGroups
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_TurnGroups; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_TurnGroups = value;
                RaisePropertyChanged(nameof(TurnGroups));
            }
        }
        //===========================================================
        public SelectedFilterGroupsViewModel RiverGroups
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_RiverGroups; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_RiverGroups = value;
                RaisePropertyChanged(nameof(RiverGroups));
            }
        }
        //===========================================================
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ExcludeIfFacedRaiseOrBetInRangeResearch; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_ExcludeIfFacedRaiseOrBetInRangeResearch = value;
                RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInRangeResearch));
            }
        }
        //===========================================================
        public bool ExcludeIfFacedRaiseOrBetInHudPopups
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ExcludeIfFacedRaiseOrBetInHudPopups; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_ExcludeIfFacedRaiseOrBetInHudPopups = value;
                RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInHudPopups));
            }
        }
        //===========================================================
        public List<int> AvailableMinHeightPerCellInHud
        {
            // Returns whatever list was last assigned, or null if none was.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_AvailableMinHeightPerCellInHud; }
            // Assigning a new list raises no PropertyChanged, so an existing binding keeps showing
            // the old list until it reads the property again.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_AvailableMinHeightPerCellInHud = value; }
        }
        //===========================================================
        public List<int> AvailableMinHeightPerCellInPopup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_AvailableMinHeightPerCellInPopup; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_AvailableMinHeightPerCellInPopup = value; }
        }
        //===========================================================
        public int MinHeightPerCellInHud
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MinHeightPerCellInHud; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_MinHeightPerCellInHud = value;
                RaisePropertyChanged(nameof(MinHeightPerCellInHud));
            }
        }
        //===========================================================
        public int MinHeightPerCellInPopup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MinHeightPerCellInPopup; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_MinHeightPerCellInPopup = value;
                RaisePropertyChanged(nameof(MinHeightPerCellInPopup));
            }
        }
        //===========================================================
        public ICommand ResetToDefaultGeneralOptionsCommand => new RelayCommand(ResetToDefaultGeneralOptions);
        //===========================================================
        public ICommand ResetToDefaultGroupsCommand => new RelayCommand(ResetToDefaultGroups);

        //===========================================================
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetToDefaultGeneralOptions()
        {
            // Only MessageBoxResult.Yes proceeds; No or Cancel leave every value as it is. The
            // dialog service is fetched from Workflow on each call.
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(ZenreVex.Properties.Common.AreYouSure, false) == MessageBoxResult.Yes)
            {
                // Defaults come from a freshly constructed ConfigPostflopDiagram, not from
                // Default(). Only general options and cell heights are reset, and nothing is saved
                // until GetModel is called.
                SetGeneralModel(new ConfigPostflopDiagram());
            }
        }

        //===========================================================
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetToDefaultGroups()
        {
            // Uses the same confirmation rule as the general reset: only a Yes answer changes
            // anything.
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(ZenreVex.Properties.Common.AreYouSure, false) == MessageBoxResult.Yes)
            {
                // Default() is applied to a new ConfigPostflopDiagram before its group lists are
                // loaded. The general reset skips this call and relies on constructor values. All
                // three street view models are rebuilt, which also clears their undo history.
                SetGroupsModel(new ConfigPostflopDiagram().Default());
            }
        }
    }
}
