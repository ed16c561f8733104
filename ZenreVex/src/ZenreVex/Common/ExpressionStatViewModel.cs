/*
 * Wraps an ExpressionStat for editing: SetModel builds a child StatisticalExpressionViewModel that
 * requires a numeric result, and GetModel lets the base copy its own fields before writing back
 * the child's parsed expression.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public class ExpressionStatViewModel : MultiEntityViewModel<ExpressionStat>
	{
		private StatisticalExpressionViewModel expression;

		public ExpressionStatViewModel(ExpressionStat model) : base(model)
		{
		}

		public override void SetModel(ExpressionStat model)
		{
			base.SetModel(model);

			Expression = new StatisticalExpressionViewModel(model.Expression) { ShouldBeDouble = true };
		}

		public override ExpressionStat GetModel(ExpressionStat model)
		{
			base.GetModel(model);
			model.Expression = Expression.GetModel();
			return model;
		}

		public StatisticalExpressionViewModel Expression
		{
			get { return expression; }
			set
			{
				expression = value;
				RaisePropertyChanged();
			}
		}
	}
}
