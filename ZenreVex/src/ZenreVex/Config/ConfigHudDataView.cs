using Common;
using System;

namespace ZenreVex.Config {
  [Serializable, ProtoBuf.ProtoContract]
  [AutoView, ViewModel(typeof(ConfigHudDataViewViewModel)), Config]
  public class ConfigHudDataView : SingleFileObject<ConfigHudDataView> {
    private static ConfigHudDataView _I;
    /// <summary>
    /// On first access this creates an empty instance and calls Load; whatever Load returns is
    /// cached and handed out on every later read.
    /// </summary>
    public static ConfigHudDataView I => _I ?? (_I = new ConfigHudDataView().Load());

    /// <summary>
    /// ProtoMember numbers are the wire tags that identify each field in saved data, so changing
    /// one stops existing files from mapping back to that field. The tags used here are 1, 4, 5, 6
    /// and 7, and new fields need unused numbers.
    /// </summary>
    [ProtoBuf.ProtoMember(1)] public bool ShowOpportunities;

    [ProtoBuf.ProtoMember(6)] public bool ShowAutoVsHero;
    /// <summary>
    /// IsRequired makes protobuf-net write the value even when it is the default 0, so a saved zero
    /// is kept instead of being omitted.
    /// </summary>
    [ProtoBuf.ProtoMember(4, IsRequired = true)] public int MinOppsToShowAutoVsHero;
    [ProtoBuf.ProtoMember(5, IsRequired = true)] public int MinOppsToSubstituteByAutoVsHero;

    [ProtoBuf.ProtoMember(7)] public bool AddLeadingZeroToSingleDigitStats;
  }

  public class ConfigHudDataViewViewModel : ConfigViewModelBase<ConfigHudDataView> {

    public ConfigHudDataViewViewModel(ConfigHudDataView model, bool setModel = true, object parent = null) : base(model, setModel, parent) {}
    public override void SetModel(ConfigHudDataView model) {
      ShowOpportunities = model.ShowOpportunities;

      MinOppsToShowAutoVsHero = model.MinOppsToShowAutoVsHero;
      MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
      ShowAutoVsHero = model.ShowAutoVsHero;

      AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
    }

    /// <summary>
    /// Writes the properties onto the passed model in place and returns that same object.
    /// </summary>
    public override ConfigHudDataView GetModel(ConfigHudDataView model) {
      model.ShowOpportunities = ShowOpportunities;

      model.MinOppsToShowAutoVsHero = MinOppsToShowAutoVsHero;
      model.MinOppsToSubstituteByAutoVsHero = MinOppsToSubstituteByAutoVsHero;
      model.ShowAutoVsHero = ShowAutoVsHero;

      model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;

      return model;
    }

    /// <summary>
    /// Each property stores its value and raises PropertyChanged with its own name on every set.
    /// </summary>
    private bool _ShowOpportunities;
    public bool ShowOpportunities {
      get { return _ShowOpportunities; }
      set {
        _ShowOpportunities = value;
        RaisePropertyChanged(nameof(ShowOpportunities));
      }
    }

    private int _VerticalOffsetBetweenStats;
    public int VerticalOffsetBetweenStats {
      get { return _VerticalOffsetBetweenStats; }
      set {
        _VerticalOffsetBetweenStats = value;
        RaisePropertyChanged(nameof(VerticalOffsetBetweenStats));
      }
    }

    private int _HorizontalOffsetBetweenStats;
    public int HorizontalOffsetBetweenStats {
      get { return _HorizontalOffsetBetweenStats; }
      set {
        _HorizontalOffsetBetweenStats = value;
        RaisePropertyChanged(nameof(HorizontalOffsetBetweenStats));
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

    private bool _ShowAutoVsHero;
    public bool ShowAutoVsHero {
      get { return _ShowAutoVsHero; }
      set {
        _ShowAutoVsHero = value;
        RaisePropertyChanged(nameof(ShowAutoVsHero));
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
