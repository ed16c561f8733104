using ZenreVex.Import;

namespace CalsaLia
{
	/// <summary>
	/// The main window's model. The window's center is the import of hand histories: its animated cards
	/// (ImportAnimatedCardsView) take the window's DataContext as the import's view model.
	/// </summary>
	public class MainWindowViewModel : ImportViewModel
	{
	}
}
