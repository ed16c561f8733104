using System.Windows;

namespace ZenreVex.Replayer
{
	public partial class ReplayerWindow
	{
		/// <summary>
		/// The replayer's window, on the view model it is given as its data context; when asked it opens centred on
		/// the mouse. Once loaded it keeps the table's proportions as it is resized; closing it stops the replay
		/// (and the HUD over it).
		/// </summary>
		public ReplayerWindow(bool reopenByMouse)
		{
			InitializeComponent();
			_reopenByMouse = reopenByMouse;
			// The view model comes only from the data context, so the assignment in the other
			// constructor is what sets it.
			DataContextChanged += (s, e) => _vm = e.NewValue as ReplayerViewModel;
			Loaded += ReplayerWindow_Loaded;
			Closed += Replayer_Closed;
		}

		/// <summary>The replayer's window on the view model given, with the replayer's HUD over it when asked.</summary>
		public ReplayerWindow(ReplayerViewModel vm, bool loadHud, bool openNearMouse)
			: this(openNearMouse)
		{
			_loadHud = loadHud;
			// Fires DataContextChanged, which stores the view model that loading and closing use.
			DataContext = vm;
		}
	}
}
