/*
 * Carries the result of a Save As: the saved info together with the paths before and after.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView.Reports
{
	public class ReportFilterSavedAsEventArgs
	{
		public ReportFilterFileInfo ReportFilterFileInfo;
		public string PreviousPath;
		public string NewPath;
	}
}
