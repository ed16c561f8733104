using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
  public partial class NotesIconManualViewModel : ObservableObject
  {
    public StatisticsViewContext Context { get; set; }

    public NicknameRoom Player;
    public readonly GameTypeOption GameType;

    public ConfigNotesIcon Config { get; set; }

    private PlayerNotesProvider _notesProvider;
    private IUncheckedHandsService _uncheckedHandsService;
    private LastHandsProvider _lastHandsProvider;

    private bool _hasNotes;

    public bool HasNotes
    {
      get { return _hasNotes; }
      set
      {
        _hasNotes = value;
        RaisePropertyChanged(nameof(HasNotes));
      }
    }

    private bool _hasHandsToCheck;

    public bool HasHandsToCheck
    {
      get { return _hasHandsToCheck; }
      set
      {
        _hasHandsToCheck = value;
        RaisePropertyChanged(nameof(HasHandsToCheck));
      }
    }

    private int _handsToCheckCount;

    public int HandsToCheckCount
    {
      get { return _handsToCheckCount; }
      set
      {
        _handsToCheckCount = value;
        RaisePropertyChanged(nameof(HandsToCheckCount));
      }
    }

    /// <summary>
    /// HasHandsToCheck follows the count: zero or less gives false.
    /// </summary>
    private void SetHandsToCheckCount(int count)
    {
      HandsToCheckCount = count;
      HasHandsToCheck = count > 0;
    }

    private string _background;

    public string Background
    {
      get { return _background; }
      set
      {
        _background = value;
        // The marker colour contrasts with the background, or is dim grey without one. It is set
        // before Background's own change is raised.
        NotesMarkerColor = value != null ? value.ToContrastBrush() : Brushes.DimGray;
        RaisePropertyChanged(nameof(Background));
      }
    }

    private Brush _notesMarkerColor;

    public Brush NotesMarkerColor
    {
      get { return _notesMarkerColor; }
      set
      {
        _notesMarkerColor = value;
        RaisePropertyChanged(nameof(NotesMarkerColor));
      }
    }

    public void ShowLastHands()
    {
      // Reads every known hand of the player. All of them are marked checked only when there is at
      // least one.
      IEnumerable<Hand> hands = _lastHandsProvider.GetLastHandsKnownCards(Player, int.MaxValue);

      if (hands != null && hands.Any())
        _uncheckedHandsService.SetAllHandsChecked(Player);
    }

    void OnMarkerChanged(PlayerColorMarker marker)
    {
      if (marker.Player.Equals(Player))
        Background = marker.ColorMarker.Color;
    }

    void OnUncheckedHandsCountChanged(UncheckedHandsCountChangedEventArgs args)
    {
      if (args.Player.Equals(Player))
        SetHandsToCheckCount(args.UncheckedHandsCount);
    }

    void OnPlayerNotesChanged(PlayerNotes notes)
    {
      // Notes of other players leave HasNotes as it is. Stat notes alone do not count as notes.
      HasNotes = notes.Player.Equals(Player) ? !notes.IsEmptyExceptStatNotes() : HasNotes;
    }

    public IEnumerable<NoteGroup> GetNoteGroups()
    {
      // Lazy, so it is read again on each enumeration. Nothing removes a group that comes from
      // more than one popup.
      return Context.GetPopupsFromProfiles()
        .SelectMany(x => x.GetAllNotesContainersDistinct())
        .Select(x => x.NoteGroup);
    }
  }
}
