namespace ZenreVex.Model
{
	public partial class StatCellContent<T>
	{
		/// <summary>A cell content showing the stat, filter or expression given (a drop of it on a cell).</summary>
		public StatCellContent(T entity)
			: base(entity.Id)
		{
		}
	}
}
