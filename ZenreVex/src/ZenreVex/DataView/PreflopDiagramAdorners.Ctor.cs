using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramT5Lines
	{
		/// <summary>The lines over a preflop diagram after each fifth row and column; the mouse passes through them.</summary>
		public PreflopDiagramT5Lines(UIElement adornedElement) : base(adornedElement)
		{
			// Not hit-testable, so mouse input reaches the diagram beneath.
			IsHitTestVisible = false;
		}
	}

	public partial class PreflopDiagramCardsMarkers
	{
		/// <summary>The ranks written beside a preflop diagram's rows and columns, in the diagrams' foreground.</summary>
		public PreflopDiagramCardsMarkers(UIElement adornedElement) : base(adornedElement)
		{
			IsHitTestVisible = false;
			// A fixed fallback colour is used when no foreground is configured.
			_brush = (ConfigPreflopDiagram.I.Foreground ?? "#7f7f7f").ToBrush();
		}
	}
}
