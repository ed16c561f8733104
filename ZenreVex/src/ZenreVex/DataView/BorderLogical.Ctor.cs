namespace ZenreVex.DataView
{
	public partial class BorderLogical
	{
		/// <summary>A border round <paramref name="child"/> (none when it is null: an empty cell keeps its border).</summary>
		public BorderLogical(FrameworkElementLogical child)
		{
			if (child != null)
				AddLogicalChild(child);
		}
	}
}
