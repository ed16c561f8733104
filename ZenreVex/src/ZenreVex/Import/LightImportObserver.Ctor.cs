using System;
using System.Diagnostics;

namespace ZenreVex.Import
{
	public partial class LightImportObserver
	{
		/// <summary>
		/// A light import's observer: its clock runs from the start; the progress view listens to its events,
		/// the import raises them whether anyone listens or not.
		/// </summary>
		public LightImportObserver()
		{
			Clock = new Stopwatch();
			// Each event starts with an empty handler, so raising it never needs a null check,
			// even with no subscriber.
			Started = Stopping = Stopped = Completed = Changed = CurrentOperationChanged = delegate { };
		}
	}
}
