using Common;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace CalsaLia
{
	public partial class MainWindow
	{
		/// <summary>
		/// The main window: the HUD manager takes the hands and actions that the tracked programs send it in messages
		/// (WM_COPYDATA), and the PartyPoker caption messages become hands through the dynamic hand helper.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			// These are taken from Workflow when the window is built, so they must be registered
			// by then.
			_regHelper = Workflow.Get<IRegHelper>();
			_dynamicHandHelper = new DynamicHandHelperPartyCaption(HeronameProviderFactory.GetHeronameProvider(Rooms.PartyPoker));
			_hudManager = Workflow.Get<HudManager>();

			Loaded += OnLoaded;
			Closing += OnClosing;
		}
	}
}
