namespace CalsaLia
{
    /// <summary>
    /// The window shown while the program loads; its DataContext is a <see cref="SplashScreenViewModel"/>.
    /// </summary>
    public partial class SplashScreen
    {
        public SplashScreen()
        {
            // Loads the XAML only; the DataContext is set by whoever shows the window.
            InitializeComponent();
        }
    }
}
