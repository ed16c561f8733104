/*
 * Binds the general data-view settings of a ConfigDataViewGeneral model to editable properties
 * that announce their changes. SetModel copies each model value into a property. GetModel writes
 * the properties back onto a model the caller passes in. Every setter raises PropertyChanged so
 * bound views refresh. The brush setting is the one value held as a nested ColorPickerViewModel
 * instead of a plain value.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.Config {
  public class ConfigDataViewGeneralViewModel : ConfigViewModelBase<ConfigDataViewGeneral> {
    public ConfigDataViewGeneralViewModel(ConfigDataViewGeneral model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

    /// <summary>
    /// Copies the model into the properties one at a time; each assignment goes through a setter,
    /// so one PropertyChanged event fires per property.
    /// </summary>
    public override void SetModel(ConfigDataViewGeneral model) {
      MaxValueToDisplayOneDecimal = model.MaxValueToDisplayOneDecimal;
      Display99InsteadOf100 = model.Display99InsteadOf100;
      OppsFontSize = model.OppsFontSize;
      // A new ColorPickerViewModel is built from the model's brush on every call and replaces the
      // earlier picker; the setter's change event lets bound views move to the new instance.
      OppsForegroundBrush = new ColorPickerViewModel(model.OppsForegroundBrush);
      MaxOppsToShowOpps = model.MaxOppsToShowOpps;
      StatOpacityInCaseOfSmallSample = model.StatOpacityInCaseOfSmallSample;
      MaxOppsToEnableStatOpacity = model.MaxOppsToEnableStatOpacity;
      IsOpportunitiesInScopes = model.IsOpportunitiesInScopes;
    }

    /// <summary>
    /// Overwrites the fields of the given model in place and returns that same instance, so the
    /// caller's object is changed rather than copied.
    /// </summary>
    public override ConfigDataViewGeneral GetModel(ConfigDataViewGeneral model) {
      model.MaxValueToDisplayOneDecimal = MaxValueToDisplayOneDecimal;
      model.Display99InsteadOf100 = Display99InsteadOf100;
      model.OppsFontSize = OppsFontSize;
      // Only the picker's SelectedColor is stored back, so OppsForegroundBrush must already hold a
      // picker; only SetModel or its setter assign one.
      model.OppsForegroundBrush = OppsForegroundBrush.SelectedColor;
      model.MaxOppsToShowOpps = MaxOppsToShowOpps;
      model.StatOpacityInCaseOfSmallSample = StatOpacityInCaseOfSmallSample;
      model.MaxOppsToEnableStatOpacity = MaxOppsToEnableStatOpacity;
      model.IsOpportunitiesInScopes = IsOpportunitiesInScopes;
      return model;
    }

    /// <summary>
    /// Backing field for MaxValueToDisplayOneDecimal; each property below follows the same pattern
    /// of storing the value, then raising PropertyChanged with its own name, even when the value is
    /// unchanged.
    /// </summary>
    private double _MaxValueToDisplayOneDecimal;
    public double MaxValueToDisplayOneDecimal {
      get { return _MaxValueToDisplayOneDecimal; }
      set {
        _MaxValueToDisplayOneDecimal = value;
        RaisePropertyChanged(nameof(MaxValueToDisplayOneDecimal));
      }
    }

    private bool _DisplayDecimalOnlyForNonStandartStats;
    public bool DisplayDecimalOnlyForNonStandartStats {
      get { return _DisplayDecimalOnlyForNonStandartStats; }
      set {
        _DisplayDecimalOnlyForNonStandartStats = value;
        RaisePropertyChanged(nameof(DisplayDecimalOnlyForNonStandartStats));
      }
    }

    private bool _Display99InsteadOf100;
    public bool Display99InsteadOf100 {
      get { return _Display99InsteadOf100; }
      set {
        _Display99InsteadOf100 = value;
        RaisePropertyChanged(nameof(Display99InsteadOf100));
      }
    }

    private double _OppsFontSize;
    public double OppsFontSize {
      get { return _OppsFontSize; }
      set {
        _OppsFontSize = value;
        RaisePropertyChanged(nameof(OppsFontSize));
      }
    }

    private ColorPickerViewModel _OppsForegroundBrush;
    public ColorPickerViewModel OppsForegroundBrush {
      get { return _OppsForegroundBrush; }
      set {
        _OppsForegroundBrush = value;
        RaisePropertyChanged(nameof(OppsForegroundBrush));
      }
    }

    private int _MaxOppsToShowOpps;
    public int MaxOppsToShowOpps {
      get { return _MaxOppsToShowOpps; }
      set {
        _MaxOppsToShowOpps = value;
        RaisePropertyChanged(nameof(MaxOppsToShowOpps));
      }
    }

    private double _StatOpacityInCaseOfSmallSample;
    public double StatOpacityInCaseOfSmallSample {
      get { return _StatOpacityInCaseOfSmallSample; }
      set {
        _StatOpacityInCaseOfSmallSample = value;
        RaisePropertyChanged(nameof(StatOpacityInCaseOfSmallSample));
      }
    }

    private int _MaxOppsToEnableStatOpacity;
    public int MaxOppsToEnableStatOpacity {
      get { return _MaxOppsToEnableStatOpacity; }
      set {
        _MaxOppsToEnableStatOpacity = value;
        RaisePropertyChanged(nameof(MaxOppsToEnableStatOpacity));
      }
    }

    private bool _IsOpportunitiesInScopes;
    public bool IsOpportunitiesInScopes {
      get { return _IsOpportunitiesInScopes; }
      set {
        _IsOpportunitiesInScopes = value;
        RaisePropertyChanged(nameof(IsOpportunitiesInScopes));
      }
    }
  }
}
