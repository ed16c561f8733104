/*
 * Draws a win graph as up to four line series taken from a list of WinGraphPoint values, painting
 * them directly in OnRender. Each series has its own bool dependency property that switches it on
 * or off. All five properties are registered with AffectsRender, so changing any of them redraws
 * the control. Each segment end takes a point's X and one series value and passes them through
 * Scale with the current render width and height.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView {
  public class WinGraphLines : FrameworkElement {

    public static readonly DependencyProperty PointsProperty;
    public static readonly DependencyProperty IsNetWonVisibleProperty;
    public static readonly DependencyProperty IsAllinEvVisibleProperty;
    public static readonly DependencyProperty IsWonAtSdVisibleProperty;
    public static readonly DependencyProperty IsWonWithoutSdVisibleProperty;

    /// <summary>
    /// These pens are shared by every instance. Each is two units wide and is frozen in the static
    /// constructor, which makes it read-only so WPF need not track changes to it.
    /// </summary>
    private static Pen _netWonPen          = new Pen("#11bb73".ToBrush(), 2);
    private static Pen _allinEvPen         = new Pen("#fdff51".ToBrush(), 2);
    private static Pen _wonAtSdPen         = new Pen("#3c9ff4".ToBrush(), 2);
    private static Pen _wonWithoutSdDWPPen = new Pen("#e53e74".ToBrush(), 2);


    public List<WinGraphPoint> Points {
      get { return (List<WinGraphPoint>)GetValue(PointsProperty); }
      set { SetValue(PointsProperty, value); }
    }

    public bool IsNetWonVisible {
      get { return (bool)GetValue(IsNetWonVisibleProperty); }
      set { SetValue(IsNetWonVisibleProperty, value); }
    }

    public bool IsAllinEvVisible {
      get { return (bool)GetValue(IsAllinEvVisibleProperty); }
      set { SetValue(IsAllinEvVisibleProperty, value); }
    }

    public bool IsWonAtSdVisible {
      get { return (bool)GetValue(IsWonAtSdVisibleProperty); }
      set { SetValue(IsWonAtSdVisibleProperty, value); }
    }

    public bool IsWonWithoutSdVisible {
      get { return (bool)GetValue(IsWonWithoutSdVisibleProperty); }
      set { SetValue(IsWonWithoutSdVisibleProperty, value); }
    }


    static WinGraphLines() {

      // Only assigning a different list redraws the graph. AffectsRender reacts to a new property
      // value, so adding to or editing the existing list in place keeps the old drawing until
      // something else invalidates it.
      PointsProperty = DependencyProperty.Register("Points", typeof(List<WinGraphPoint>), typeof(WinGraphLines),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

      // All four series default to visible, so a graph with none of these properties set draws
      // every line.
      IsNetWonVisibleProperty = DependencyProperty.Register("IsNetWonVisible", typeof(bool), typeof(WinGraphLines),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

      IsAllinEvVisibleProperty = DependencyProperty.Register("IsAllinEvVisible", typeof(bool), typeof(WinGraphLines),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

      IsWonAtSdVisibleProperty = DependencyProperty.Register("IsWonAtSdVisible", typeof(bool), typeof(WinGraphLines),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

      IsWonWithoutSdVisibleProperty = DependencyProperty.Register("IsWonWithoutSdVisible", typeof(bool), typeof(WinGraphLines),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

      _netWonPen.Freeze();
      _allinEvPen.Freeze();

      _wonAtSdPen.Freeze();
      _wonWithoutSdDWPPen.Freeze();
    }

    protected override void OnRender(DrawingContext drawingContext) {

      // A null or empty list draws nothing. A single point also draws nothing, because each
      // segment needs two points.
      if (Points == null || Points.Count == 0)
        return;

      var lastPoint = Points[0];
      // Each pass joins the previous point to the current one, so N points give N-1 segments per
      // visible series. Points are joined in list order and are not sorted by X here.
      for (int i = 1; i < Points.Count; i++) {
        var point = Points[i];
        if (IsAllinEvVisible) {
          drawingContext.DrawLine(_allinEvPen,
            new Point(lastPoint.X, lastPoint.AllinEv).Scale(RenderSize.Width, RenderSize.Height),
            new Point(point.X, point.AllinEv).Scale(RenderSize.Width, RenderSize.Height));
        }

        if (IsWonAtSdVisible) {
          drawingContext.DrawLine(_wonAtSdPen,
            new Point(lastPoint.X, lastPoint.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height),
            new Point(point.X, point.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height));

        }

        if (IsWonWithoutSdVisible) {
          drawingContext.DrawLine(_wonWithoutSdDWPPen,
            new Point(lastPoint.X, lastPoint.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height),
            new Point(point.X, point.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height));
        }


        // Net won is drawn last, so where lines overlap it appears on top of the other series.
        if (IsNetWonVisible) {
          drawingContext.DrawLine(_netWonPen,
            new Point(lastPoint.X, lastPoint.AmountWon).Scale(RenderSize.Width, RenderSize.Height),
            new Point(point.X, point.AmountWon).Scale(RenderSize.Width, RenderSize.Height));
        }
        lastPoint = point;
      }
    }
  }
}
