/*
 * Holds the popup data-view settings as a protobuf-serialized single-file record, with a view
 * model that mirrors its four fields. The shared instance is created and loaded on first access to
 * I. SetModel copies the model into properties that notify on change, and GetModel copies them
 * back onto a supplied model.
 */
using Common;
using System;

namespace ZenreVex.Config {
  [Serializable, ProtoBuf.ProtoContract]
  [AutoView, ViewModel(typeof(ConfigPopupDataViewViewModel)), Config]
  public class ConfigPopupDataView : SingleFileObject<ConfigPopupDataView> {
    private static ConfigPopupDataView _I;
    /// <summary>
    /// Lazily creates the instance and caches what Load returns, so every later read gets the same
    /// object.
    /// </summary>
    public static ConfigPopupDataView I => _I ?? (_I = new ConfigPopupDataView().Load());

    /// <summary>
    /// Tags 1 to 4 identify these fields in stored data. The three marked IsRequired are written
    /// even at their default false or 0. AddLeadingZeroToSingleDigitStats at tag 4 is omitted when
    /// false.
    /// </summary>
    [ProtoBuf.ProtoMember(1, IsRequired = true)]
    public bool ShowAutoVsHero;

    [ProtoBuf.ProtoMember(2, IsRequired = true)]
    public int MinOppsToShowAutoVsHero;

    [ProtoBuf.ProtoMember(3, IsRequired = true)]
    public int MinOppsToSubstituteByAutoVsHero;

    [ProtoBuf.ProtoMember(4)]
    public bool AddLeadingZeroToSingleDigitStats;
  }

  public class ConfigPopupDataViewViewModel : ConfigViewModelBase<ConfigPopupDataView> {

    public ConfigPopupDataViewViewModel(ConfigPopupDataView model, bool setModel = true, object parent = null) : base(model, setModel, parent) {}
    public override void SetModel(ConfigPopupDataView model) {
      ShowAutoVsHero = model.ShowAutoVsHero;
      MinOppsToShowAutoVsHero = model.MinOppsToShowAutoVsHero;
      MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
      AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
    }

    /// <summary>
    /// Changes and returns the given model instance instead of building a new one.
    /// </summary>
    public override ConfigPopupDataView GetModel(ConfigPopupDataView model) {
      model.ShowAutoVsHero = ShowAutoVsHero;
      model.MinOppsToShowAutoVsHero = MinOppsToShowAutoVsHero;
      model.MinOppsToSubstituteByAutoVsHero = MinOppsToSubstituteByAutoVsHero;
      model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;
      return model;
    }

    /// <summary>
    /// Each setter stores the value and raises PropertyChanged under the property's name on every
    /// assignment.
    /// </summary>
    private bool _ShowAutoVsHero;
    public bool ShowAutoVsHero {
      get { return _ShowAutoVsHero; }
      set {
        _ShowAutoVsHero = value;
        RaisePropertyChanged(nameof(ShowAutoVsHero));
      }
    }

    private int _MinOppsToShowAutoVsHero;
    public int MinOppsToShowAutoVsHero {
      get { return _MinOppsToShowAutoVsHero; }
      set {
        _MinOppsToShowAutoVsHero = value;
        RaisePropertyChanged(nameof(MinOppsToShowAutoVsHero));
      }
    }

    private int _MinOppsToSubstituteByAutoVsHero;
    public int MinOppsToSubstituteByAutoVsHero {
      get { return _MinOppsToSubstituteByAutoVsHero; }
      set {
        _MinOppsToSubstituteByAutoVsHero = value;
        RaisePropertyChanged(nameof(MinOppsToSubstituteByAutoVsHero));
      }
    }

    private bool _AddLeadingZeroToSingleDigitStats;
    public bool AddLeadingZeroToSingleDigitStats {
      get { return _AddLeadingZeroToSingleDigitStats; }
      set {
        _AddLeadingZeroToSingleDigitStats = value;
        RaisePropertyChanged(nameof(AddLeadingZeroToSingleDigitStats));
      }
    }
  }
}
