namespace ZenreVex.Model
{
	public partial class StatCellContent
	{
		/// <summary>An empty content (as protobuf-net reads one).</summary>
		public StatCellContent()
		{
		}

		/// <summary>A content showing the stat, filter or expression of the id given.</summary>
		public StatCellContent(int entityId)
		{
			// Zero means no entity: IsDefault then reports the content as empty.
			EntityId = entityId;
		}
	}
}
