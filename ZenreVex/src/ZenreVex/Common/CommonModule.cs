/*
 * Registers one service instance per contract with Workflow: a search service and a dialog
 * service, plus editor services for filters, badges and expression stats.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;

using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public class CommonModule
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialize()
		{
			Workflow.RegisterInstance<ISearchEntityService<Filter>>(new SearchMultiEntityService<Filter>());

			Workflow.RegisterInstance<IMultiEntityDialogService>(new MultiEntityDialogService());

			Workflow.RegisterInstance<IMultiEntityEditorService<Filter>>(new FilterEditorSevice());
			// Generic editors get a factory lambda that wraps each entity in its view model.
			Workflow.RegisterInstance<IMultiEntityEditorService<Badge>>(new MultiEntityEditorService<Badge, BadgeViewModel>(x => new BadgeViewModel(x)));
			Workflow.RegisterInstance<IMultiEntityEditorService<ExpressionStat>>(new MultiEntityEditorService<ExpressionStat, ExpressionStatViewModel>(x => new ExpressionStatViewModel(x)));
		}
	}
}
