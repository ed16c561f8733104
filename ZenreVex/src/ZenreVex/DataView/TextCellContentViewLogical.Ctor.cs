using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class TextCellContentViewLogical
	{
		/// <summary>
		/// A text cell of a stats table: its text in a copy of its font (the colour ranges, read against the stat
		/// the cell depends on, may change the copy's colour) and its alignment.
		/// </summary>
		public TextCellContentViewLogical(TextCellContent model, StatisticsViewData data, StatisticsViewContext context)
		{
			this.model = model;
			Data = data;
			Context = context;
			Text = model.Text;
			// A null font falls back to the default, and the colour is changed only on the clone.
			FontOptions = (model.FontOptions ?? ZenreVex.Common.FontOptions.Default).Clone();
			HorizontalAlignment = model.HorizontalAlignment;
			VerticalAlignment = model.VerticalAlignment;
			// With no colour ranges the colour is never looked up, so the font keeps its
			// foreground.
			if (model.ColorRanges != null && model.ColorRanges.Count > 0)
				OnColorDependancyFilterDataChanged();
		}
	}
}
