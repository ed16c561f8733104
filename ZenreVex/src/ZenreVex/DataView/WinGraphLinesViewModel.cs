/*
 * Holds the graph's points and series switches and tracks which point is highlighted for a
 * horizontal position. Only HighlightedPoint raises a change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.DataView {
  public class WinGraphLinesViewModel : ObservableObject {
    public List<WinGraphPoint> Points { get; set; }

    public bool IsNetWonVisible { get; set; }
    public bool IsAllinEvVisible { get; set; }
    public bool IsWonAtSdVisible { get; set; }
    public bool IsWonWithoutSdVisible { get; set; }

    public WinGraphLinesViewModel(List<WinGraphPoint> points, bool isNetWonVisible, bool isAllinEvVisible, bool isWonAtSdVisible, bool isWonWithoutSdVisible) {
      Points = points;
      IsNetWonVisible = isNetWonVisible;
      IsAllinEvVisible = isAllinEvVisible;
      IsWonAtSdVisible = isWonAtSdVisible;
      IsWonWithoutSdVisible = isWonWithoutSdVisible;
    }



    WinGraphPoint? _highlightedPoint = null;

    public WinGraphPoint? HighlightedPoint {
      get { return _highlightedPoint; }
      set {
        _highlightedPoint = value;
        RaisePropertyChanged("HighlightedPoint");
      }
    }

    /// <summary>
    /// Picks the point nearest pointX, treated as a fraction of the width: 0 or less gives the
    /// first point, 1 or more gives the last. The scan assumes X ascends and stops once distance
    /// grows. For example, X values 0, 0.25 and 0.5 with pointX 0.3 give distances 0.3, 0.05 and
    /// 0.2, so the second point is chosen. On a tie, the later point is kept.
    /// </summary>
    public void HighlightPoint(double pointX) {

      if (Points.Count == 0)
        return;

      double min = double.MaxValue;

      if (Points.Count == 1 || pointX <= 0) {
        HighlightedPoint = Points[0];
        return;
      } else if (pointX >= 1) {
        HighlightedPoint = Points.Last();
        return;
      }
      for (int i = 0; i < Points.Count; i++) {

        var distance = Math.Abs(Points[i].X - pointX);
        if (distance > min) {
          HighlightedPoint = Points[i - 1];
          return;
        }

        min = distance;
      }

      HighlightedPoint = Points.Last();
    }

    public void UnhighlightPoint() {
      HighlightedPoint = null;
    }

  }
}
