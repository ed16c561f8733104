/*
 * Mirrors five ConfigHandPlot settings as bindable properties and writes them back on every
 * change. Each setter raises PropertyChanged, and the handler copies all five values into the
 * shared ConfigHandPlot.I, saves it and raises Changed. SetModel fills the properties from a model
 * and GetModel writes them out; HidePokerRoom is not among them.
 */
namespace ZenreVex.DataView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Config;

    public class ConfigHandPlotViewModel : ConfigViewModelBase<ConfigHandPlot>
    {
        /// <summary>The hand plot's options: each change is saved and told (Changed).</summary>
        public ConfigHandPlotViewModel(ConfigHandPlot model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            // From here on, any of the five property sets, including those made by SetModel,
            // copies everything into ConfigHandPlot.I and saves it.
            PropertyChanged += OnPropertyChanged;
        }

        private bool _showStats;
        private bool _hideNicknames;
        private int _fontSize;
        private List<int> _availableFontSizes;
        private bool _showActionInBb;
        private bool _showBetSizing;
        
        public event Action Changed;

        /// <summary>
        /// The property name is ignored, so the whole state is copied and saved on each change. The
        /// target is always ConfigHandPlot.I, not the model passed to the constructor.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GetModel(ConfigHandPlot.I);
            ConfigHandPlot.I.Save();

            Changed?.Invoke();
        }

        /// <summary>
        /// Each assignment raises PropertyChanged. Once the handler is attached, loading a model
        /// runs five save-and-notify rounds, and after the first of them the saved file briefly
        /// mixes new and old values.
        /// </summary>
        public override void SetModel(ConfigHandPlot model)
        {
            ShowStats = model.ShowStats;
            HideNicknames = model.HideNicknames;
            FontSize = model.FontSize;
            ShowActionInBb = model.ShowActionInBb;
            ShowBetSizing = model.ShowBetSizing;
        }

        /// <summary>
        /// Writes into the given model and returns that same object; HidePokerRoom on it is left as
        /// it was.
        /// </summary>
        public override ConfigHandPlot GetModel(ConfigHandPlot model)
        {
            model.ShowStats = ShowStats;
            model.HideNicknames = HideNicknames;
            model.FontSize = FontSize;
            model.ShowActionInBb = ShowActionInBb;
            model.ShowBetSizing = ShowBetSizing;
            return model;
        }

        public bool ShowStats
        {
            get { return _showStats; }
            set
            {
                _showStats = value;
                RaisePropertyChanged(nameof(ShowStats));
            }
        }

        public bool HideNicknames
        {
            get { return _hideNicknames; }
            set
            {
                _hideNicknames = value;
                RaisePropertyChanged(nameof(HideNicknames));
            }
        }

        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                // No range check is made; ConfigHandPlot derives its small and big sizes from this
                // value as it stands.
                _fontSize = value; 
                RaisePropertyChanged(nameof(FontSize));
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged, so it triggers no
        /// save, and bindings are not told when the list is replaced.
        /// </summary>
        public List<int> AvailableFontSizes
        {
            get { return _availableFontSizes; }
            set {
                _availableFontSizes = value;
            }
        }

        public bool ShowActionInBb
        {
            get { return _showActionInBb; }
            set
            {
                _showActionInBb = value;
                RaisePropertyChanged(nameof(ShowActionInBb));
            }
        }

        public bool ShowBetSizing
        {
            get { return _showBetSizing; }
            set
            {
                _showBetSizing = value;
                RaisePropertyChanged(nameof(ShowBetSizing));
            }
        }
    }
}
