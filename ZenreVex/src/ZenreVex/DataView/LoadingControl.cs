using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Shows its content once what the content needs is loaded: when the control is first shown it starts
    /// IRequireLoad.LoadAsync and shows a progress bar until it ends.
    /// </summary>
    public class LoadingControl : ContentControl
    {
        /// <summary>
        /// Loaded fires again each time the control re-enters the tree; this flag keeps the load to
        /// one start.
        /// </summary>
        private bool _isLoadStarted;

        public LoadingControl()
        {
            Loaded += OnLoaded;
        }

        public IRequireLoad IRequireLoad { get; set; }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Without a loader, the content shows as is; a later Loaded can still start the load
            // once one is set.
            if (_isLoadStarted || IRequireLoad == null)
                return;

            _isLoadStarted = true;
            // The real content is held aside and restored in finally, even when LoadAsync throws.
            object content = Content;
            Content = new ProgressBar
            {
                IsIndeterminate = true,
                Width = 200,
                Height = 6,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            try
            {
                await IRequireLoad.LoadAsync();
            }
            finally
            {
                Content = content;
            }
        }
    }
}
