/*
 * Backs a dialog for choosing a preflop range export format and editing two lists of weight
 * ranges: a general list and one for CardrunnersEV. SetModel wraps each state list in
 * RangeViewModel collections and sets Format while isInitializing is raised. After that, three
 * things route into UpdatePreflopRange: an edit to any range, an add or remove in either
 * collection, or a switch of Format to CardrunnersEV. UpdatePreflopRange picks the collection
 * matching the current format and saves the ConfigPreflopDiagram singleton.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.MVVM.ViewModels;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public class ExportPreflopRangeDialogViewModel : ViewModelBasic<ExportPreflopRangeDialogState>
    {
        /// <summary>
        /// True only inside SetModel, so that assigning Format from the loaded state does not run
        /// UpdatePreflopRange and save configuration mid-load.
        /// </summary>
        private bool isInitializing = false;
        private ObservableCollection<RangeViewModel> _weightGroups;
        private ObservableCollection<RangeViewModel> _crevWeightGroups;
        private ExportPreflopRangeFormats _format;
        private PreflopRangeHandsCountInfo _preflopRange;
        
        public ExportPreflopRangeDialogViewModel(ExportPreflopRangeDialogState state)
        {
            SetModel(state);
        }

        public override void ApplyChanges()
        {
        }

        /// <summary>
        /// Order matters: the collections are built before Format is assigned, and the flag is
        /// cleared only afterwards, so the Format setter sees isInitializing as true.
        /// </summary>
        public override void SetModel(ExportPreflopRangeDialogState model)
        {
            isInitializing = true;
            Model = model;

            WeightGroups = ConvertWgToVm(model.WeightGroups);
            CrevWeightGroups = ConvertWgToVm(model.CrevWeightGroups);
            Format = model.Format;
            isInitializing = false;
        }

        public ObservableCollection<RangeViewModel> WeightGroups
        {
            get => _weightGroups;
            set
            {
                _weightGroups = value;
                RaisePropertyChanged(nameof(WeightGroups));
            }
        }

        public ObservableCollection<RangeViewModel> CrevWeightGroups
        {
            get => _crevWeightGroups;
            set
            {
                _crevWeightGroups = value;
                RaisePropertyChanged(nameof(CrevWeightGroups));
            }
        }

        public ExportPreflopRangeFormats Format
        {
            get => _format;
            set
            {
                // PropertyChanged is raised even when the value is unchanged. Only a real change
                // to CardrunnersEV outside initialization triggers an update and save, so
                // switching to another format saves nothing.
                bool changed = _format != value;
                _format = value;
                if (changed && !isInitializing)
                {
                    if (value == ExportPreflopRangeFormats.CardrunnersEV)
                        UpdatePreflopRange();
                }

                RaisePropertyChanged(nameof(Format));
            }
        }

        /// <summary>
        /// Built anew from the enum values on every read.
        /// </summary>
        public List<ExportPreflopRangeFormats> AvailableFormats => EnumHelper.GetValues<ExportPreflopRangeFormats>().ToList();

        public PreflopRangeHandsCountInfo PreflopRange
        {
            get => _preflopRange;
            set
            {
                _preflopRange = value;
                RaisePropertyChanged(nameof(PreflopRange));
            }
        }

        private void UpdatePreflopRange()
        {
            ObservableCollection<RangeViewModel> viewModels;
            // Any format other than CardrunnersEV uses the general WeightGroups list.
            if (Format != ExportPreflopRangeFormats.CardrunnersEV)
                viewModels = WeightGroups;
            else
                viewModels = CrevWeightGroups;

            viewModels.Select(x => x.GetModel()).ToList();

            ApplyChanges();
            ConfigPreflopDiagram.I.Save();
        }

        /// <summary>
        /// Wraps each Range in a RangeViewModel and subscribes both the item's Changed event and
        /// the collection's CollectionChanged to UpdatePreflopRange, so edits made in the dialog
        /// are saved at once. A null list makes Select throw ArgumentNullException.
        /// </summary>
        private ObservableCollection<RangeViewModel> ConvertWgToVm(List<Range> weightGroups)
        {
            var vms = weightGroups.Select(a =>
            {
                var vm = new RangeViewModel(a, null, null);
                vm.Changed += x => UpdatePreflopRange();
                return vm;
            }).ToObservableCollection();
            vms.CollectionChanged += (a, b) => UpdatePreflopRange();
            return vms;
        }
    }

    public class ExportPreflopRangeDialogState
    {
        public List<Range> WeightGroups;
        public List<Range> CrevWeightGroups;
        public ExportPreflopRangeFormats Format;
    }
}
