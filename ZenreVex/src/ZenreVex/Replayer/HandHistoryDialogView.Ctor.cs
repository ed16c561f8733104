namespace ZenreVex.Replayer
{
	public partial class HandHistoryDialogView
	{
		/// <summary>The hand history box of the replayer's "Set hand" dialog.</summary>
		public HandHistoryDialogView()
		{
			// Builds the controls declared in the XAML. Nothing else is set up here.
			InitializeComponent();
		}
	}
}
