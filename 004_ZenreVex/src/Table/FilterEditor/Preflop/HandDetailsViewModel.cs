using System;
using System.Collections.Generic;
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
        private readonly Dictionary<HandOptionParameters, double> options = new Dictionary<HandOptionParameters, double>();

        public event Action IsDefaultChanged;

        public HandDetailsViewModel(Dictionary<HandOptionParameters, double> model, object parent = null)
            : base(model ?? new Dictionary<HandOptionParameters, double>(), true, parent)
        {
        }

        public override void SetModel(Dictionary<HandOptionParameters, double> model)
        {
            options.Clear();
            foreach (var option in model)
                options[option.Key] = option.Value;
            IsDefault = options.Keys.All(x => x == HandOptionParameters.BBHiddenRight || x == HandOptionParameters.BuyInHiddenRight);
        }

        public override Dictionary<HandOptionParameters, double> GetModel(Dictionary<HandOptionParameters, double> model)
        {
            model.Clear();
            foreach (var option in options)
                model[option.Key] = option.Value;
            return model;
        }

        private bool isDefault;
        public bool IsDefault
        {
            get { return isDefault; }
            private set
            {
                bool changed = isDefault != value;
                isDefault = value;
                if (changed)
                    IsDefaultChanged?.Invoke();
                RaisePropertyChanged("IsDefault");
            }
        }
    }
}
