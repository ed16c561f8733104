/*
 * Wraps a ReportFilterFileInfo for binding, exposing its file name and a selection flag, each of
 * which raises a property change when set.
 */
using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportFilterFileInfoViewModel : ObservableObject
	{
		public ReportFilterFileInfo Model { get; set; }

		private string fileName;
		public string FileName
		{
			get => fileName;
			set
			{
				fileName = value;
				RaisePropertyChanged(nameof(FileName));
			}
		}

		private bool isSelected;
		public bool IsSelected
		{
			get => isSelected;
			set
			{
				isSelected = value;
				RaisePropertyChanged(nameof(IsSelected));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnModelChanged(ReportFilterFileInfo model)
		{
			// Only FileName raises a notification; Model changes without one, and a null model
			// throws here.
			FileName = model.FileName;
			Model = model;
		}
	}
}
