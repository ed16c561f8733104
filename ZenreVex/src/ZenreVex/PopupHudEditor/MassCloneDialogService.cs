/*
 * Builds a mass-clone view model from the given filter ids and a fresh result object, wraps
 * MassCloneDialogView inside an OkCancelDialogView, and returns whatever DialogService.ShowDialog
 * yields for it.
 */
using ZenreVex;
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
	public class MassCloneDialogService : IMassCloneDialogService
	{
		public MassCloneDialogResult ShowDialog(List<int> filters)
		{
			MassCloneDialogWindowViewModel vm = new MassCloneDialogWindowViewModel(filters, new MassCloneDialogResult());
			DialogService dialogService = new DialogService();
			// The outer dialog binds to the view model and the inner view to vm.Content, so both
			// layers share one view model instance.
			return dialogService.ShowDialog<MassCloneDialogResult>(vm, new ZenreVex.Common.OkCancelDialogView
			{
				DataContext = vm,
				Content = new MassCloneDialogView()
				{
					DataContext = vm.Content
				},
				MaxHeight = 780
			});
		}
	}
}
