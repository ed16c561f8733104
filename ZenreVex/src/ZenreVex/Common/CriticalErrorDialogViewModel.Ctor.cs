using System;

namespace ZenreVex.Common
{
	public partial class CriticalErrorDialogViewModel
	{
		/// <summary>The error that stops the program: its message as the title, its whole text (inner errors and stack traces) to read and copy.</summary>
		public CriticalErrorDialogViewModel(Exception exception)
		{
			ErrorTitle = exception.Message;
			// ToString also carries the exception type, which Message lacks.
			StackTrace = exception.ToString();
		}
	}
}
