using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The hand details of a filter's preflop tab (Filter.HandOptions: blinds, hero's position, chips, ...). It is
    /// default when it sets nothing but the hidden right bounds of the blinds and the buy-in (Filter.IsHandOptionsDefault).
    /// </summary>
    public class HandDetailsViewModel : ViewModelBase<Dictionary<HandOptionParameters, double>>
    {
        /// <summary>The options as the view edits them, a row each (a new row adds an option).</summary>
        public ObservableCollection<HandDetailsOption> Options { get; } = new ObservableCollection<HandDetailsOption>();

        public event Action IsDefaultChanged;

        public HandDetailsViewModel(Dictionary<HandOptionParameters, double> model, object parent = null)
            : base(model ?? new Dictionary<HandOptionParameters, double>(), true, parent)
        {
            // Adding or removing a row recomputes IsDefault. Editing a row's parameter or value
            // does not, because HandDetailsOption raises no change events.
            Options.CollectionChanged += (s, e) => UpdateIsDefault();
        }

        public override void SetModel(Dictionary<HandOptionParameters, double> model)
        {
            Options.Clear();
            foreach (var option in model)
                Options.Add(new HandDetailsOption { Parameter = option.Key, Value = option.Value });
            UpdateIsDefault();
        }

        public override Dictionary<HandOptionParameters, double> GetModel(Dictionary<HandOptionParameters, double> model)
        {
            // The dictionary is rebuilt from the rows. If two rows share a parameter, the later
            // row wins.
            model.Clear();
            foreach (var option in Options)
                model[option.Parameter] = option.Value;
            return model;
        }

        private void UpdateIsDefault()
        {
            // An empty list counts as default. For example, rows for BBHiddenRight and
            // BuyInHiddenRight only are default, but any other row makes it not default.
            IsDefault = Options.All(x => x.Parameter == HandOptionParameters.BBHiddenRight || x.Parameter == HandOptionParameters.BuyInHiddenRight);
        }

        private bool isDefault;
        public bool IsDefault
        {
            get { return isDefault; }
            private set
            {
                bool changed = isDefault != value;
                isDefault = value;
                // IsDefaultChanged fires only on a real change, while PropertyChanged is raised on
                // every set.
                if (changed)
                    IsDefaultChanged?.Invoke();
                RaisePropertyChanged("IsDefault");
            }
        }
    }

    /// <summary>An option of a filter's hand details: a parameter of Filter.HandOptions and its value.</summary>
    public class HandDetailsOption
    {
        public HandOptionParameters Parameter { get; set; }

        public double Value { get; set; }
    }
}
