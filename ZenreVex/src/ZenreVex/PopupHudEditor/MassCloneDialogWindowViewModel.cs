using System.Collections.Generic;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// The mass clone dialog's window: its content (the filters to clone and how) and OK, which gives the content's
	/// result and is enabled while the content has no error.
	/// </summary>
	public class MassCloneDialogWindowViewModel : OkCancelDialogViewModel<MassCloneDialogResult>
	{
		public MassCloneDialogWindowViewModel(List<int> filtersToClone, MassCloneDialogResult initialDialogResult)
			: this(new MassCloneDialogViewModel(filtersToClone, initialDialogResult))
		{
		}

		/// <summary>
		/// One content object feeds both the OK check, which needs Error to be null or empty, and
		/// Content.
		/// </summary>
		private MassCloneDialogWindowViewModel(MassCloneDialogViewModel content)
			: base(content, () => string.IsNullOrEmpty(content.Error))
		{
			Content = content;
		}

		public MassCloneDialogViewModel Content { get; }
	}
}
